// Stand-in for Unity's legacy networking: a NetworkView calls an [RPC] method on its own object's
// scripts, as Unity's finds only methods that carry that attribute. No peer is connected here, so
// calls to Others reach nobody.
using System;
using System.Linq;

namespace UnityEngine
{
    public class NetworkView : Component
    {
        public bool isMine;

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode == RPCMode.Others)
            {
                return;
            }
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                System.Reflection.MethodInfo method = Engine.Find(script.GetType(), name);
                if (method != null && method.IsDefined(typeof(RPC), false))
                {
                    Engine.Send(script, name, args ?? new object[0]);
                }
            }
        }
    }

    // Marks a method that a NetworkView may call.
    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute
    {
    }

    public enum RPCMode
    {
        Others,
        All
    }
}
