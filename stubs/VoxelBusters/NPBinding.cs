// Stand-in for the native plug-in's binding object: one kept GameObject that carries the Android billing.
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class NPBinding : MonoBehaviour
    {
        static NPBinding instance;

        /// <summary>The scene's binding, or a new one kept across scene loads when there is none.</summary>
        public static NPBinding Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<NPBinding>();
                if (instance == null)
                {
                    var go = new GameObject("NPBinding");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<NPBinding>();
                }
                return instance;
            }
        }

        void Awake()
        {
            if (GetComponent<BillingAndroid>() == null) gameObject.AddComponent<BillingAndroid>();
        }
    }
}
