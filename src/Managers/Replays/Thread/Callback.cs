/*
 * Wraps an action that takes zero, one or two arguments, so it can be stored and run later through
 * the parameterless ICallback.Invoke.
 */
using System;

namespace BRINOLIO.Managers.Replays.Thread
{
    public class Callback : ICallback
    {
        private readonly Action callback;
        
        public Callback(Action callback)
        {
            this.callback = callback;
        }

        public void Invoke()
        {
            // A null action makes Invoke do nothing instead of throwing.
            if (this.callback == null)
                return;

            this.callback();
        }
    }
    
    public class Callback<T> : ICallback
    {
        private readonly Action<T> callback;
        /// <summary>
        /// The argument is captured at construction, so Invoke passes the value held at that time
        /// rather than a later one.
        /// </summary>
        private readonly T param;

        public Callback(Action<T> callback, T param)
        {
            this.callback = callback;
            this.param = param;
        }

        public void Invoke()
        {
            if (this.callback == null)
                return;

            this.callback(this.param);
        }
    }
    
    public class Callback<T1, T2> : ICallback
    {
        /// <summary>
        /// Same pattern, with two captured arguments passed in order.
        /// </summary>
        private readonly Action<T1, T2> callback;
        private readonly T1 param1;
        private readonly T2 param2;

        public Callback(Action<T1, T2> callback, T1 param1, T2 param2)
        {
            this.callback = callback;
            this.param1 = param1;
            this.param2 = param2;
        }

        public void Invoke()
        {
            if (this.callback == null)
                return;

            this.callback(this.param1, this.param2);
        }
    }
}
