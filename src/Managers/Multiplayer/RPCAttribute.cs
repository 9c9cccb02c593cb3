namespace BRINOLIO.Managers.Multiplayer
{
    /// <summary>
    /// Marks a method of a network object that a received package may call (NetworkPackage.Call).
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class RPCAttribute : System.Attribute
    {
    }
}
