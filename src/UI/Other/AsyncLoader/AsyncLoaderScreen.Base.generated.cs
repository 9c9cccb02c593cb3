/*
 * Empty container base that the async loader screen derives from.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

namespace BRINOLIO.UI.Other.AsyncLoader
{
    public class AsyncLoaderScreenBase : Container
    {
    }
}
