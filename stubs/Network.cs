// Stand-in for Unity's legacy networking: a NetworkView calls an RPC on its own object's scripts.
// No peer is connected here, so calls to Others reach nobody.
namespace UnityEngine
{
    public class NetworkView : Component
    {
        public bool isMine;

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (mode != RPCMode.Others)
            {
                Engine.SendToObject(gameObject, name, args ?? new object[0]);
            }
        }
    }

    public enum RPCMode
    {
        Others,
        All,
        AllBuffered
    }
}
