// Stand-in for the Unity engine (not Unity): navigation, analytics, post-processing and the in-app store.
// The store answers unpaid: every purchase fails and restore finds nothing, unless a test's own call marks
// a product paid (UnityPurchasing.MarkPaidForTest). No server is reached.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public class NavMeshPath { public Vector3[] corners = new Vector3[0]; public NavMeshPathStatus status; }
    public struct NavMeshHit { public Vector3 position; public float distance; public bool hit; }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 p, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // The walkable ground is the top of the colliders tagged "ground" (as MoveScript reads them):
            // the point on it straight above or below p, if near enough.
            RaycastHit g = Physics.RaycastAll(new Ray(p + Vector3.up * maxDistance, Vector3.up * -1), 2 * maxDistance, -1)
                .FirstOrDefault(h => h.collider.gameObject.tag == "ground");
            hit = new NavMeshHit { position = g.point, distance = Math.Abs(p.y - g.point.y), hit = g.collider != null };
            return hit.hit;
        }
    }

    /// <summary>Walks in a straight line to its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool updateRotation = true, updatePosition = true;
        public bool isStopped;
        bool has;
        Vector3 dest;
        public Vector3 velocity { get; set; }
        public Vector3 destination { get => has ? dest : transform.position; set => SetDestination(value); }
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        /// <summary>Paths are found at once, so none is ever pending.</summary>
        public bool pathPending => false;
        public float remainingDistance => has ? Flat(dest - transform.position).magnitude : 0f;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
        /// <summary>
        /// This stub accepts every destination and always returns true, while Unity returns false
        /// when no path can be requested, such as for an agent that is not on a NavMesh.
        /// </summary>
        public bool SetDestination(Vector3 p) { dest = p; has = true; return true; }
        public bool Warp(Vector3 p) { transform.position = p; has = false; return true; }
        /// <summary>
        /// In this stub the path is always the straight line from the agent to the target, its
        /// status is left as it was, and the call always returns true; Unity searches the baked
        /// NavMesh and can return false.
        /// </summary>
        public bool CalculatePath(Vector3 target, NavMeshPath p) { p.corners = new[] { transform.position, target }; return true; }

        /// <summary>Called by the engine each frame.</summary>
        internal static void StepAll()
        {
            foreach (NavMeshAgent a in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (!a.enabled || !a.has || a.isStopped) { a.velocity = Vector3.zero; continue; }
                Vector3 d = Flat(a.dest - a.transform.position);
                float step = a.speed * Time.deltaTime;
                if (d.magnitude <= Math.Max(a.stoppingDistance, 0.001f)) { a.velocity = Vector3.zero; continue; }
                // In this stub agents move at full speed in a straight line at once, through walls
                // and other agents, while Unity's agents accelerate, steer and follow the NavMesh.
                Vector3 move = d.magnitude <= step ? d : d.normalized * step;
                a.velocity = Time.deltaTime > 0 ? move / Time.deltaTime : Vector3.zero;
                if (a.updatePosition) a.transform.position += move;
                if (a.updateRotation) a.transform.rotation = Quaternion.LookRotation(d);
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

    /// <summary>Records and prints each event; nothing is sent.</summary>
    public static class AnalyticsEvent
    {
        static AnalyticsResult Record(string e) { System.Console.WriteLine("[analytics] " + e); return AnalyticsResult.Ok; }
        public static AnalyticsResult LevelComplete(int index, IDictionary<string, object> data) => Record("level_complete " + index + Data(data));
        public static AnalyticsResult Custom(string name, IDictionary<string, object> data) => Record(name + Data(data));
        static string Data(IDictionary<string, object> d) => d == null ? "" : " " + string.Join(", ", d.Select(kv => kv.Key + "=" + kv.Value));
    }
}

namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : Object { }
    public class PostProcessingBehaviour : Behaviour { public PostProcessingProfile profile; }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelledPurchase, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }
    public class Product
    {
        public ProductDefinition definition;
        /// <summary>
        /// This stub offers every product for purchase, while Unity takes this from the store's
        /// product metadata.
        /// </summary>
        public bool availableToPurchase => true;
    }
    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }
    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

    public interface IPurchasingModule { }
    public class StandardPurchasingModule : IPurchasingModule { public static StandardPurchasingModule Instance() => new StandardPurchasingModule(); }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule m) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static readonly HashSet<string> paid = new HashSet<string>();
        /// <summary>For a test only: the store will take the next purchase of this product as paid.</summary>
        public static void MarkPaidForTest(string productId) => paid.Add(productId);

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener };
            foreach (ProductDefinition d in builder.products) store.products.all.Add(new Product { definition = d });
            // This stub calls OnInitialized at once, inside this call, and never calls
            // OnInitializeFailed; in Unity, initialization finishes later and can fail.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product product)
            {
                if (paid.Remove(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}
