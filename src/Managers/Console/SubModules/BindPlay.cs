/*
 * Console command rewrite, alias "bp", that runs a stored bind when the whole input is one bound
 * key.
 */
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Managers.Console.SubModules
{
    [Alias("bp")]
    public class BindPlay : SubModuleBase
    {
        public override bool HasCommandRewrite(string[] args)
        {
            // Claims the command only when there is exactly one argument and that key exists among
            // the binds.
            if (args.Length == 1)
            {
                var key = args[0];
                return ConsoleManager.instance.bind.Exists(key);
            }

            return false;
        }

        public override string OnCommandRewrite(string[] args)
        {
            if (args.Length == 1)
            {
                var key = args[0];
                // The output of playing the bind becomes the command's result.
                return ConsoleManager.instance.bind.Play(key);
            }

            return string.Empty;
        }
    }
}
