using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays gibberish voice syllables through AudioManager, one random clip per pass, with a per-voice
/// gap between passes.
/// </summary>
public class VoiceOver : MonoBehaviour
{
    public AudioSource newVOSource;
    AudioClip[] allClips;

    int pastRoll;
    int currentRoll;
    AudioManager audioManager;
    DialogScript dialogScript;
    public int lineNo;
    public int myLineNo;

    void Start()
    {
        FindScripts();
    }

    void FindScripts()
    {
        audioManager = FindObjectOfType<AudioManager>();
        dialogScript = FindObjectOfType<DialogScript>();
    }

    //This process will safely play multiple voice over syllables one after the other until all syllables in the word have been played.
    public IEnumerator PlayVO(string whichRaceAndGender, AudioSource thisSource, int noOfWords, int lineNumber, float waitTime)
    {
      
        // With the new UI the AudioSource argument is ignored and every syllable goes to
        // newVOSource.
        if(dialogScript.useNewUI==true)
        {
         
            thisSource=newVOSource;
        }

        if(whichRaceAndGender =="pet_Cat")
        {
            // Only the array length is used: it sets how many syllable passes run.
            allClips=new AudioClip[4];
        }
        else
        {
        allClips = new AudioClip[noOfWords + 1];
         allClips = new AudioClip[10];
        }
        if (audioManager == null)
        {
            audioManager = FindObjectOfType<AudioManager>();
        }

        yield return new WaitForSeconds(waitTime);//Delay in seconds before audio starts playing.
         audioManager.PlayVO(thisSource, "voice/"+whichRaceAndGender+"/breath");
        // The clips in the array are never read. The loop runs once per slot, so 4 passes for
        // pet_Cat and 10 otherwise.
        foreach (AudioClip ac in allClips)
        {
            // lineNumber is the line this call was started for. It is compared below with the
            // public lineNo, so a newer line silences the rest of this one.
            myLineNo = lineNumber;
            if(whichRaceAndGender =="pet_Cat")
            {
             // Random.Range with ints excludes the upper bound. The roll is 1..13 for pet_Cat and
             // 1..74 otherwise, matching clip names "voice/<type>/<n>".
             currentRoll = UnityEngine.Random.Range(1,14);//Roll a random number each syllable. We don't want to play the same syllable twice in a row.
            }
            else
            {

                  currentRoll = UnityEngine.Random.Range(1, 75);//Roll a random number each syllable. We don't want to play the same syllable twice in a row.
            }
          
            // A repeated roll is skipped, not rerolled, so that pass is silent. The loop and its
            // waits still run after the line changes or the dialog ends; only the sound stops.
            if (currentRoll != pastRoll && audioManager != null && thisSource != null && myLineNo ==  lineNo && dialogScript.isInDialog== true)
            {
                audioManager.PlayVO(thisSource, "voice/"+whichRaceAndGender+"/"+currentRoll.ToString());//Call a function in AudioManager that is tailored to playing voiceover audio clips.
            }
            // pastRoll is a field, so the no-repeat check also carries over between calls.
            pastRoll = currentRoll;
       
           // Total length after waitTime is passes times gap. For example, Human_M gives 10 × 0.05
           // s = 0.5 s.
           if(whichRaceAndGender =="Orc_F")
            {
                       yield return new WaitForSeconds(0.10f);//This determines how close together the syllables are in a word. This delay is to account for the length of a syllables audio clip. Add together all the clips (we have 74), and divide by the number of clips. Round as required and plug in here.
            }
            else if(whichRaceAndGender =="Orc_M" || whichRaceAndGender =="Elf_M" || whichRaceAndGender =="Elf_O")
            {
                       yield return new WaitForSeconds(0.12f);//This determines how close together the syllables are in a word. This delay is to account for the length of a syllables audio clip. Add together all the clips (we have 74), and divide by the number of clips. Round as required and plug in here.
            }
            else if(whichRaceAndGender =="Goblin_M" || whichRaceAndGender =="Goblin_F")
            {
                       yield return new WaitForSeconds(0.06f);//This determines how close together the syllables are in a word. This delay is to account for the length of a syllables audio clip. Add together all the clips (we have 74), and divide by the number of clips. Round as required and plug in here.
            }
                  else if(whichRaceAndGender =="Human_M" || whichRaceAndGender =="Human_F")
            {
                       yield return new WaitForSeconds(0.05f);//This determines how close together the syllables are in a word. This delay is to account for the length of a syllables audio clip. Add together all the clips (we have 74), and divide by the number of clips. Round as required and plug in here.
            }
            else if(whichRaceAndGender =="pet_Cat")
            {
                       yield return new WaitForSeconds(0.2f);//This determines how close together the syllables are in a word. This delay is to account for the length of a syllables audio clip. Add together all the clips (we have 74), and divide by the number of clips. Round as required and plug in here.
            }
            else
            {
                yield return new WaitForSeconds(0.07f);//This determines how close together the syllables are in a word. This delay is to account for the length of a syllables audio clip. Add together all the clips (we have 74), and divide by the number of clips. Round as required and plug in here.
            }
        }
        yield return new WaitForSeconds(0);
    }

    //This process will safely play multiple voice over syllables one after the other until all syllables in the word have been played.
    public IEnumerator PlayVOenviromnemtal(string whichRaceAndGender,AudioSource thisSource, int noOfWords)
    {
        // Runs noOfWords + 1 passes, e.g. 3 words give 4 syllables. There is no start delay and no
        // dialog or line check, so it always plays to the end.
        allClips = new AudioClip[noOfWords + 1];
        if (audioManager == null)
        {
            audioManager = FindObjectOfType<AudioManager>();
        }

        audioManager.PlayVO(thisSource, "voice/"+whichRaceAndGender+"/breath");
        foreach (AudioClip ac in allClips)
        {

            // pet_Cat has clips 1..13 only, as in PlayVO.
            if(whichRaceAndGender =="pet_Cat")
            {
                currentRoll = UnityEngine.Random.Range(1, 14);//Roll a random number each syllable. We don't want to play the same syllable twice in a row.
            }
            else
            {
                currentRoll = UnityEngine.Random.Range(1, 75);//Roll a random number each syllable. We don't want to play the same syllable twice in a row.
            }
            if (currentRoll != pastRoll && audioManager != null && thisSource != null)
            {
                audioManager.PlayVO(thisSource, "voice/"+whichRaceAndGender+"/"+currentRoll.ToString());//Call a function in AudioManager that is tailored to playing voiceover audio clips.
            }
            pastRoll = currentRoll;
         
            // These gaps differ from PlayVO: Orc_M uses 0.09 s, and Orc_F shares the 0.05 s human
            // gap.
            if(whichRaceAndGender =="Orc_M")
            {
            yield return new WaitForSeconds(0.09f);//This determines how close together the syllables are in a word. This delay is to account for the length of a syllables audio clip. Add together all the clips (we have 74), and divide by the number of clips. Round as required and plug in here.
            }
            else if(whichRaceAndGender =="Goblin_M" || whichRaceAndGender =="Goblin_F")
            {
                       yield return new WaitForSeconds(0.06f);
            }
                       else if(whichRaceAndGender =="Human_M" || whichRaceAndGender =="Human_F" || whichRaceAndGender =="Orc_F")
            {
                       yield return new WaitForSeconds(0.05f);
            }
            else if(whichRaceAndGender =="pet_Cat")
            {
                       yield return new WaitForSeconds(0.2f);
            }
            else
            {
                yield return new WaitForSeconds(0.07f);
            }
        }
        yield return new WaitForSeconds(0);
    }
}
