/*
 * Async loader screen adding no members to its container base.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.AsyncLoader
{
    public class AsyncLoaderScreen : AsyncLoaderScreenBase
    {
    }
}
