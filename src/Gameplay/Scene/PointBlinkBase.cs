/*
 * Drives blinking sprite overlays on a point. Alpha ping-pongs between minAlpha and maxAlpha,
 * using the color of the most recently added state. Callers add or remove colored states by item
 * id. The State value tracks idle (None), looping, or finishing the current cycle (Ending), and
 * SetLevel picks which renderers, matched by level, are shown and tinted. Update must be called
 * every frame with the visual component. PointGlow supplies the renderers from a serialized array
 * and ties each cycle end and each new state to the point's glow timing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ME;
using System.Xml.Serialization;
using BRINOLIO.Gameplay.Scene.Components;

namespace BRINOLIO.Gameplay.Scene
{
  [Serializable]
  public abstract class PointBlinkBase
  {
    public enum State
    {
      None,
      Loop,
      Ending,
    }

    public class BlinkItem
    {
      public int itemId;
      public Color color;
    }

    public interface IBlinkData
    {
      int GetLevel();
      SpriteRenderer GetSpriteRenderer();
    }

    /// <summary>
    /// Every entry is matched against the current level. Only matching renderers are activated and
    /// recolored.
    /// </summary>
    public abstract List<IBlinkData> blinks { get; }

    public float minAlpha = 0.0f;
    public float maxAlpha = 1.0f;
    public float period = 1f;

    protected float timer;
    private Color lastColor;

    /// <summary>
    /// Acts as a stack: Update always takes its color from the last entry.
    /// </summary>
    private readonly List<BlinkItem> states = new List<BlinkItem>();

    private State _state;
    /// <summary>
    /// Setting state or level reapplies renderer activation at once. Renderers stay active only
    /// while the state is not None and their level matches.
    /// </summary>
    private State state {
      get { return this._state; }
      set { this._state = value; this.UpdateBlinkView(); }
    }

    private int _level;
    private int level {
      get { return this._level; }
      set { this._level = value; this.UpdateBlinkView(); }
    }

    protected void UpdateBlinkView()
    {
      for(int i = 0; i < blinks.Count; ++i)
      {
        var item = blinks[i];
        var renderer = item.GetSpriteRenderer();
        renderer.gameObject.SetActive(state != State.None && item.GetLevel() == level);
      }
    }

    protected virtual void OnTimerCameDown(PointVisualComponent pointVisualComponent)
    {
    }

    /// <summary>
    /// One cycle lasts 2 * period. When the timer passes it, the hook runs. If the state is Ending,
    /// the matching renderers are cleared to transparent, the state becomes None and the top entry
    /// is removed. Otherwise alpha follows PingPong. Example: period 1, min 0, max 1, timer 1.5
    /// gives PingPong 0.5 and alpha 0.5.
    /// </summary>
    public void Update(float deltaTime, PointVisualComponent pointVisualComponent)
    {
      if (this.blinks.Count == 0)
        return;

      if (this.state == State.None)
        return;

      this.timer += deltaTime;

      var doublePeriod = this.period * 2;

      if (this.timer >= doublePeriod)
      {
        this.timer -= doublePeriod;
        this.OnTimerCameDown(pointVisualComponent);
        if (this.state == State.Ending)
        {
          var clearColor = new Color(0, 0, 0, 0);
          for (int i = 0; i < this.blinks.Count; ++i)
          {
            if (this.blinks[i].GetLevel() == this.level)
              this.blinks[i].GetSpriteRenderer().color = clearColor;
          }

          this.state = State.None;
          if (this.states.Count > 0)
          {
            this.states.RemoveAt(this.states.Count - 1);
          }
          return;
        }
      }

      var blink = (Mathf.PingPong(this.timer, this.period) / this.period);

      var alpha = Mathf.Lerp(this.minAlpha, this.maxAlpha, blink);
      if (this.states.Count > 0)
      {
        // lastColor keeps the previous top color when the list is empty, so an Ending fade keeps
        // its tint.
        this.lastColor = this.states[this.states.Count - 1].color;
      }
      var color = new Color(this.lastColor.r, this.lastColor.g, this.lastColor.b, alpha);

      for (int i = 0; i < this.blinks.Count; ++i)
      {
        if (this.blinks[i].GetLevel() == this.level)
          this.blinks[i].GetSpriteRenderer().color = color;
      }
    }

    public void SetLevel(int level)
    {
      this.level = level;
    }

    /// <summary>
    /// Each call restarts looping. An existing id only has its color updated and returns false. A
    /// new id is appended on top and returns true.
    /// </summary>
    public virtual bool AddState(int itemId, Color color)
    {
      this.state = State.Loop;

      for (int i = 0; i < this.states.Count; ++i)
      {
        var item = this.states[i];
        if (item.itemId != itemId)
          continue;

        item.color = color;
        return false;
      }

      this.states.Add(new BlinkItem() { itemId = itemId, color = color });
      return true;
    }

    /// <summary>
    /// Removes the first entry with the id. The state then becomes Loop if entries remain, or
    /// Ending otherwise, even when the id was not found. It returns early, with no state change, on
    /// an empty list.
    /// </summary>
    public void RemoveState(int itemId)
    {
      if (this.states.Count == 0)
      {
        return;
      }

      for (int i = 0; i < this.states.Count; ++i)
      {
        if (this.states[i].itemId != itemId)
          continue;

        this.states.RemoveAt(i);
        break;
      }

      this.state = (states.Count != 0) ? State.Loop : State.Ending;
    }

    /// <summary>
    /// When idle, the list is simply cleared. Otherwise the state becomes Ending and only the top
    /// entry is kept, so the last cycle finishes in its color. Update then removes that entry.
    /// </summary>
    public void StopAll()
    {
      if (this.state == State.None)
      {
        this.states.Clear();
        return;
      }

      if (this.states.Count == 0)
      {
        if (this.state == State.Loop)
        {
          this.state = State.Ending;
        }
        return;
      }

      this.state = State.Ending;

      if (this.states.Count > 1)
      {
        this.states.RemoveRange(0, this.states.Count - 1);
      }
    }
  }

  [Serializable]
  public class PointGlow : PointBlinkBase
  {
    [Serializable]
    public class Glow : IBlinkData
    {
      public int level;
      public SpriteRenderer glow;
      public int GetLevel()
      {
        return this.level;
      }

      public SpriteRenderer GetSpriteRenderer()
      {
        return this.glow;
      }

    }

    public Glow[] glows;

    private List<IBlinkData> _blinks;
    public override List<IBlinkData> blinks
    {
      get
      {
        if (this._blinks == null)
        {
          // Built once from glows on first access. Later changes to the glows array are not
          // reflected.
          this._blinks = this.glows.Cast<IBlinkData>().ToList();
        }
        return this._blinks;
      }
    }

    /// <summary>
    /// At the end of each cycle, the point's glow filter is asked to stop.
    /// </summary>
    protected override void OnTimerCameDown(PointVisualComponent pointVisualComponent)
    {
      base.OnTimerCameDown(pointVisualComponent);

      pointVisualComponent.currentPoint.TryStopPointGlowFilter();
    }

    public override bool AddState(int itemId, Color color)
    {
      if (!base.AddState(itemId, color))
      {
        return false;
      }

      // Only a newly added id resets the phase, taking it from the local player's glowTimer.
      this.timer = Battle.current.players.me.glowTimer;

      return true;
    }
  }



}
