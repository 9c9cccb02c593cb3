/*
 * Runs a keyboard-driven memory test: Q wraps the TestMW2Mem field in a weak reference, A nulls
 * the field and logs whether that target is still alive, C forces a garbage collection, and D
 * swaps this component for a new one. Finalizers log when instances are reclaimed.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

using UObject = UnityEngine.Object;

public class LinkTest : MonoBehaviour
{
    [NonSerialized] TestMW2Mem testMW2Mem;

    WeakReference r;

    /// <summary>
    /// Static, so delegates added here outlive every LinkTest component and keep their target
    /// objects reachable.
    /// </summary>
    public static Action caller;

    public class A
    {
        ~A()
        {
            Debug.Log("~A");
        }

        public void Init()
        {
            // Method is an instance method, so the static caller keeps this A reachable.
            caller += Method;
        }

        public void Method() { }
    }

    public class TestMW2Mem
    {
        public A instanceA;

        // 占用 8M
        public byte[] a = new byte[1024 * 1024 * 8];

        public TestMW2Mem()
        {
            Debug.Log("Start");
            instanceA = new A();
            instanceA.Init();
        }

        ~TestMW2Mem()
        {
            Debug.Log("~TestMW2Mem");
        }

        public void Update() { }
    }

    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Q))
        {
            r = new WeakReference(testMW2Mem);
            Debug.Log("Created");
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            testMW2Mem = null;
            Debug.Log("Nulled: " + r.IsAlive);
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            // The new component is added before this one is destroyed, so the GameObject always
            // has a LinkTest.
            gameObject.AddComponent<LinkTest>();
            UObject.DestroyImmediate(this);
            Debug.Log("Destroyed");
        }

        if (Input.GetKeyUp(KeyCode.C))
        {
            System.GC.Collect();
            Debug.Log("Collected");
        }
    }
}
