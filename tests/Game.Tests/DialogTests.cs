using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Talking to Edda Brin, the neighbour in the bedroom (DialogsActive/en/npc_001), and the choices and lines of the others.</summary>
    public class DialogTests
    {
        static readonly string[] Talk = { "click npc_001", "wait 5" };
        static readonly string[] WalkAway = { "click IShouldGo", "wait 4", "look", "click LeaveDialogue", "wait 2" };

        [Fact]
        public void TheGreetingShowsAndTopicsAreChosenByClickAndByNumberKey()
        {
            using Play play = new Play();
            string[] looks = Play.Looks(play.Run(Play.Commands(Play.NewGame, Talk, new[] { "hover 1:  Who are you?", "look",
                "click 2:  Can I help you with anything?", "wait 1", "look", "wait 3", "look", "key Alpha2", "wait 4", "look" })));
            Assert.Contains("text OpponentName: Neighbour with a watering can", looks[0]);
            Assert.Contains("text OpponentLine: Oh, good morning! I let myself in, I hope you don't mind.", looks[0]);
            Assert.Contains("text TopicText: 1:  Who are you?", looks[0]);
            Assert.Contains("text TopicText: 2:  Can I help you with anything?", looks[0]);
            // "$ROS! Tell me about your roses." waits until she has said she tends them ($ROS).
            Assert.DoesNotContain("roses", looks[0]);
            // The topic under the mouse plays the hover sound.
            Assert.Contains("audio SpecSFXSource: last effect hover", looks[0]);
            // The player's words first, then the answer with the next choices.
            Assert.Contains("text ProtagonistLine: Can I help you with anything?", looks[1]);
            Assert.Contains("text OpponentLine: My watering can is so heavy today...", looks[2]);
            Assert.Contains("text TopicText: 2:  Not right now.", looks[2]);
            Assert.Contains("text ProtagonistLine: Not right now.", looks[3]);
            Assert.Contains("text OpponentLine: Never mind, dear. I'll manage.", looks[3]);
            Assert.Contains("text TopicText: 1:  Who are you?", looks[3]);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void TopicsGiveTheNameAnItemAndMoney()
        {
            using Play play = new Play();
            string[] looks = Play.Looks(play.Run(Play.Commands(Play.NewGame,
                new[] { "click Backpack", "wait 3", "click CoinPouch", "wait 3", "click npc_001", "wait 7",
                    "key Alpha1", "wait 4", "look", "key Alpha1", "wait 4", "click 2:  Can I help you with anything?", "wait 4",
                    "click 1:  I'll carry it for you.", "wait 4", "look" }, WalkAway, new[] { "key I", "look" })));
            // $NAME: she says her name, and it is shown instead of her description.
            Assert.Contains("text OpponentName: Edda Brin", looks[0]);
            Assert.Contains("text OpponentLine: The name's Edda Brin. I live across the lane.", looks[0]);
            Assert.Contains("text OpponentLine: What a kind soul! Take a few coins for your trouble.", looks[1]);
            // €APL? gave an apple, £0000005? five coins (a new game starts with 20).
            Assert.Contains("text ItemName: Apple", looks[3]);
            Assert.Contains("text Money: 25", looks[3]);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void ALineGivesAKeyAndAnotherTakesOneOffTheKeychain()
        {
            // "€HKY!" took the house key off the list but left it on the keychain (and its rebuild threw with the backpack closed).
            using Play play = new Play();
            string look = Play.LastLook(play.Run(Play.Commands(Play.NewGame, InventoryTests.Take("Backpack", "HouseKey"), Talk,
                new[] { "click 1:  Who are you?", "wait 4", "click 3:  Do you have a key to our house?", "wait 4",
                    "click 1:  Could you look after my key while I'm out?", "wait 4" }, WalkAway, new[] { "key I", "wait 1", "look" })));
            Assert.Contains("text ItemName: Edda's key", look);
            Assert.DoesNotContain("House key", look);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void ChoicesShowWithATaskAnItemMoneyOrAnAreaAndLinesHandOverAndPay()
        {
            // Pebble's "¤AR1?" shows away from the bedroom; Ossian's "$AR3?" while breakfast is a task, "€APL!" with an
            // apple and "€APL?" without; the stall keeper's "£0000015!" with 15 coins or more and "£0000014?" with 14 or fewer.
            using Play play = new Play();
            string[] leave = { "click IShouldGo", "wait 4", "click LeaveDialogue", "wait 3" };
            string output = play.Run(Play.Commands(InventoryTests.Start,
                new[] { "click com_001", "wait 8", "look", "click 1:  Come with me, Pebble.", "wait 8", "click LeaveDialogue", "wait 3" },
                InventoryTests.Go("home-kitchen"), InventoryTests.Take("Apple1"), new[] { "click com_001", "wait 8", "look" }, leave,
                new[] { "click npc_004", "wait 12", "look", "click 2:  Is there anything for breakfast?", "wait 6",
                    "click 2:  Take an apple for your lunch box.", "wait 6", "look" }, leave,
                InventoryTests.Go("home-livingroom"), InventoryTests.Go("home-garden"), InventoryTests.Go("business-street"),
                new[] { "click npc_002", "wait 10", "look", "click 5:  Could you bring a loaf to our door every morning?", "wait 6", "look",
                    "key Alpha0", "wait 6", "look", "click 8:  Are your apples from around here?", "wait 6", "look",
                    "click 10:  Is the bird feed for the goose?", "wait 6", "look", "key I", "wait 1", "look" }));
            string[] looks = Play.Looks(output);
            Assert.DoesNotContain("Do you miss your basket", looks[0]);
            Assert.Contains("text TopicText: 5:  Do you miss your basket, Pebble?", looks[1]);
            Assert.Contains("text TopicText: 2:  Is there anything for breakfast?\nbutton TopicButton(Clone)\ntext TopicText: 3:  Take an apple", looks[2]);
            Assert.DoesNotContain("What's in your lunch box?", looks[2]);
            // "$AR3!" ended the task, and "€APL!" handed the only apple over.
            Assert.Contains("[analytics] task_done AR3=1", output);
            Assert.Contains("text OpponentLine: Thanks, that'll keep me going till tonight!", looks[3]);
            Assert.DoesNotContain("breakfast", looks[3]);
            Assert.Contains("text TopicText: 2:  What's in your lunch box?", looks[3]);
            Assert.Contains("text TopicText: 5:  Could you bring a loaf to our door every morning?", looks[4]);
            Assert.DoesNotContain("short of coins", looks[4]);
            // "£0000015!" paid 15 of the 20 coins.
            Assert.Contains("text TopicText: 5:  I'm a bit short of coins today.", looks[5]);
            // A choice with a plain slash shows as written; the tenth, by the 0 key or by click, gets its own answer.
            Assert.Contains("text TopicText: 9:  Do you sell half/whole loaves?\nbutton TopicButton(Clone)\ntext TopicText: 10:  Is the bird feed", looks[5]);
            Assert.Contains("text OpponentLine: For the ducks! That goose gets enough as it is.", looks[6]);
            Assert.Contains("text OpponentLine: From the orchard up the lane, picked this morning.", looks[7]);
            Assert.Contains("text OpponentLine: For the ducks! That goose gets enough as it is.", looks[8]);
            Assert.Contains("text Money: 5\n", looks[9]);
            Assert.DoesNotContain("text ItemName: Apple", looks[9]);
            Assert.DoesNotContain("exception", play.Log);
        }

        [Fact]
        public void TheTalkGoesOnWhereItStoppedAlsoAfterContinue()
        {
            using Play play = new Play();
            string[] first = Play.Looks(play.Run(Play.Commands(Play.NewGame, Talk, new[] { "click 1:  Who are you?", "wait 4" }, WalkAway,
                new[] { "look" }, Talk, new[] { "look" })));
            Assert.Contains("text OpponentLine: Off you go then. Mind the goose!", first[0]);
            Assert.Contains("button LeaveDialogue", first[0]);
            Assert.DoesNotContain("OpponentLine", first[1]);
            // Talking again: the greeting, without the topic already taken, and with the one it opened.
            Assert.Contains("text OpponentLine: Oh, good morning! I let myself in, I hope you don't mind.", first[2]);
            Assert.DoesNotContain("Who are you?", first[2]);
            Assert.Contains("text TopicText: 1:  Tell me about your roses.", first[2]);

            // Leaving saves the game; the next run continues it.
            string[] second = Play.Looks(play.Run(Play.Commands(SaveTests.Continue, Talk,
                new[] { "look", "click 1:  Tell me about your roses.", "wait 4", "look" })));
            Assert.Contains("text OpponentLine: Oh, good morning! I let myself in, I hope you don't mind.", second[0]);
            Assert.DoesNotContain("Who are you?", second[0]);
            Assert.Contains("text TopicText: 1:  Tell me about your roses.", second[0]);
            Assert.Contains("text OpponentLine: They won a prize at the fair. Keep that goose away from them!", second[1]);
        }
    }
}
