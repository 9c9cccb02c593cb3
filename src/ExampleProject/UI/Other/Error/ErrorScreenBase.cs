/*
 * Empty layout window base for the error screen, with only a parameterless constructor.
 */
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Modules;
using UnityEngine.UI.Windows.Types;
using UnityEngine.UI.Windows.Plugins.Timeline;

namespace ExampleProject.UI.Other.Error {
    
    public class ErrorScreenBase : LayoutWindowType {public ErrorScreenBase() { }}
}
