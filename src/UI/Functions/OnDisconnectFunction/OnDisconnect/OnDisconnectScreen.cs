/*
 * Disconnect notice that, once its show completes, waits timeout seconds in a coroutine and then
 * hides itself.
 */
namespace BRINOLIO.UI.Functions.OnDisconnectFunction.OnDisconnect
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI.Windows;

    public class OnDisconnectScreen : OnDisconnectScreenBase
    {

        /// <summary>
        /// The wait is counted from the end of the show, not from its start.
        /// </summary>
        public float timeout = 3f;

        public override void OnShowEnd()
        {
            base.OnShowEnd();
            StartCoroutine(WaitAndClose());

        }

        IEnumerator WaitAndClose()
        {
            yield return new WaitForSeconds(timeout);
            this.Hide();
        }


    }
}
