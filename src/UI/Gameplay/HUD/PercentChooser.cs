using System;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Gameplay.HUD {

   /// <summary>
   /// The slider that chooses which share of a point's units is sent, from 0 to 1. Moving the
   /// slider reports the new share through the callback; setting the value from code does not.
   /// </summary>
   public class PercentChooser : WindowComponent {

      public ProgressComponent slider;

      private float value;
      private Action<float> callback;
      private bool setting;

      public override void OnInit() {

         base.OnInit();

         this.slider.SetCallback((progress, value) => this.OnSliderChanged(value));

      }

      public void SetCallback(Action<float> callback) {

         this.callback = callback;

      }

      public float GetValueNormalized() {

         return this.value;

      }

      /// <summary>
      /// force moves the slider at once instead of animating it there.
      /// </summary>
      public void SetValue(float value, bool force) {

         this.value = Mathf.Clamp01(value);

         this.setting = true;
         this.slider.SetValue(this.value, force);
         this.setting = false;

      }

      private void OnSliderChanged(float value) {

         if (this.setting == true) return;

         this.value = Mathf.Clamp01(value);
         if (this.callback != null) this.callback(this.value);

      }

   }

}
