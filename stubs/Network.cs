// Stand-in for Unity's legacy networking: a NetworkView calls an [RPC] method on its own object's
// scripts, as Unity's finds only methods that carry that attribute. No peer is connected here, so
// calls to Others reach nobody.
using System;

namespace UnityEngine
{
    public class NetworkView : Component
    {
        public bool isMine;

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode != RPCMode.Others)
            {
                Engine.SendRpc(gameObject, name, typeof(RPC), args);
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
