// Stand-in for Stan's Assets' common pieces (SA.Common.Pattern.Singleton<T>, SA.Common.Models.Result) that the game's
// plug-in calls go through.
using UnityEngine;

namespace SA.Common.Pattern
{
    // A MonoBehaviour singleton: Instance finds the live one in the scene or makes one on a DontDestroyOnLoad object.
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Object.FindObjectOfType(typeof(T)) as T;
                    if (instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        Object.DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}

namespace SA.Common.Models
{
    public class Result
    {
        public Result(bool succeeded, string message)
        {
            IsSucceeded = succeeded;
            Message = message;
        }

        public bool IsSucceeded { get; private set; }
        public bool IsFailed { get { return !IsSucceeded; } }
        public string Message { get; private set; }
    }
}
