/*
 * In-game developer console with a command input line, a scrolling list of lines, an exception
 * border and a version label. Submitted text goes through AddLineCmd, which filters it, asks the
 * registered check delegate, logs it as a reusable line and passes it to the registered handler.
 * Output arrives through AddLine, and only lines added as reusable enter the history that MovePrev
 * and MoveNext step through. ConsoleViewComponent reads the line queue back for each row's text
 * and height. A logged exception shows the border and plays a sound until letItBeShown is set.
 */
using UnityEngine;
using Rewired;
using System;
using System.Collections.Generic;
using BRINOLIO.Managers;
using BRINOLIO.UI.EditorTools.Console.Components;
using BRINOLIO.UI.EditorTools.EditorHUD;
using UnityEngine.UI.Windows.Components;
using Windows = UnityEngine.UI.Windows;

namespace BRINOLIO.UI.EditorTools.Console
{
    using System.Collections;
    using UnityEngine.UI.Windows;

    public class ConsoleScreenBase : EditorToolsContainer
    {
    }

    public class ConsoleScreen : ConsoleScreenBase
    {
        [NonSerialized]
        public TextComponent alwaysShownText;
        public AudioManager.State letItBeState;

        public bool letItBeShown;
        private TextComponent versionInfo;

        private Action<string> onCommand;
        private Func<string, bool> onCommandCheck;

        private InputFieldComponent commandLine;

        /// <summary>
        /// Reusable lines in the order added; history browsing reads it from the newest end.
        /// </summary>
        private List<string> all = new List<string>();
        /// <summary>
        /// -1 means no history entry is chosen, and 0 is the newest.
        /// </summary>
        private int selectionIndex = -1;

        private ConsoleViewComponent commandQueue;

        private WindowLayoutElement queueContainer;
        /// <summary>
        /// Lines on display, some wrapped in color markup; the view reads it by row.
        /// </summary>
        private List<string> queue = new List<string>();
        /// <summary>
        /// When positive, every added line schedules removal of the oldest line after this many
        /// seconds.
        /// </summary>
        public float clearTime = -1f;
        public float heightPadding = 8f;

        private WindowLayoutElement container;
        /// <summary>
        /// Set while code changes the input text, so that AddLineCmd ignores the change.
        /// </summary>
        private bool lockEvents = false;
        private DecoratorComponent exceptionBorder;

        public override void OnInit()
        {
            base.OnInit();
            
            this.GetLayoutComponent(out exceptionBorder, LayoutTag.Tag6);

            this.GetLayoutComponent(out alwaysShownText, LayoutTag.Tag4);
            this.GetLayoutComponent(out versionInfo, LayoutTag.Tag5);
            versionInfo.SetText(ProductInfo.VERSION.ToString());

            this.GetLayoutComponent(out commandQueue, LayoutTag.Tag0);
            commandQueue.SetScreen(this);
            this.queueContainer = this.GetLayoutContainer(LayoutTag.Tag3);

            this.GetLayoutComponent(out commandLine, LayoutTag.Tag0);
            // Input that is neither blank nor a lone backtick is sent as an analytics event; all
            // input is then passed to AddLineCmd, which does its own filtering.
            this.commandLine.SetCallbacks(null, text =>
            {
                if (!text.Trim().Equals("`") && !string.IsNullOrEmpty(text.Trim()))
                {
                    UnityEngine.UI.Windows.Plugins.Analytics.Analytics.SendEvent(windowId, "Command", text, null, 1);
                }
                this.AddLineCmd(text);
            });
            this.container = this.GetLayoutContainer(LayoutTag.Tag1);
            
            // The indicator starts out allowed, and exception watching begins once the log handler
            // is subscribed.
            letItBeState.OnLoad(null);
            letItBeShown = false;
            Application.logMessageReceived += OnMessage;
        }

        public override void OnShowBegin()
        {
            base.OnShowBegin();

            HideExceptionBorder();
            HideVersion();
        }

        /// <summary>
        /// Once the inner container exists, the reported state follows it rather than the window.
        /// </summary>
        public override Windows.WindowObjectState GetState()
        {
            if (container == null)
            {
                return base.GetState();
            }
            return container.GetComponentState();
        }

        public string GetInputText()
        {
            return commandLine.GetText();
        }
        
        public void HideExceptionBorder()
        {
            exceptionBorder.Hide();
        }
        
        public void HideVersion()
        {
            versionInfo.Hide();
        }

        private void OnMessage(string condition, string stackTrace, LogType type)
        {
            // The first exception shows the border, and letItBeShown then stays true, so later
            // exceptions do nothing.
            if (type == LogType.Exception && !letItBeShown && !exceptionBorder.IsVisibleSelf())
            {
                exceptionBorder.Show();
                AudioManager.Play(this.letItBeState);
                
                // Older tweens tagged with this screen are removed before the new one is started,
                // so only the latest completion hides the border.
                TweenerGlobal.instance.removeTweens(this);
                TweenerGlobal.instance.addTween(this, 3f, 0f, 0f).tag(this).onComplete(this.HideExceptionBorder);
                letItBeShown = true;
            }
        }

        public void LateUpdate()
        {
            if (!Application.isPlaying) return;
        }

        /// <summary>
        /// A row counts as reusable when its exact text is in the history; wrapped output text
        /// differs from the raw commands stored there.
        /// </summary>
        public bool IsReusable(int row)
        {
            return this.all.Contains(this.queue[row]);
        }

        public string GetQueueText(int row)
        {
            return this.queue[row];
        }

        public float GetQueueLineHeight(int row)
        {
            // Measured with the template cell's button at the queue container's size, plus
            // heightPadding.
            return (this.commandQueue.source as ConsoleCellComponent).buttonComponent.GetContentHeight(this.GetQueueText(row), (this.queueContainer.transform as RectTransform).rect.size) + this.heightPadding;
        }

        public int GetQueueCount()
        {
            return this.queue.Count;
        }

        /// <summary>
        /// Steps one entry older, and past the oldest entry the index is restored and the input
        /// left as it is. With 3 entries, calls from -1 give 0, 1 and 2, and a fourth call stays at
        /// 2.
        /// </summary>
        public void MovePrev()
        {
            this.selectionIndex++;

            if (this.selectionIndex < this.all.Count && this.selectionIndex >= 0)
            {
                this.Move();
            }
            else
            {
                this.selectionIndex--;
            }
        }

        /// <summary>
        /// Steps one entry newer; from 0 it would reach -1, fails the range check and stays at 0.
        /// </summary>
        public void MoveNext()
        {
            this.selectionIndex--;

            if (this.selectionIndex < this.all.Count && this.selectionIndex >= 0)
            {
                this.Move();
            }
            else
            {
                this.selectionIndex++;
            }
        }

        private void Move()
        {
            // Counts from the end, so with 3 entries selection 0 reads all[2] and selection 2
            // reads all[0].
            var text = this.all[this.all.Count - 1 - this.selectionIndex];
            this.SetInputText(text);
        }

        public void SetInputText(string text)
        {
            this.lockEvents = true;
            this.commandLine.SetText(text);
            this.lockEvents = false;
        }

        /// <summary>
        /// Showing clears the input and history selection and records the window in window history.
        /// </summary>
        public void ShowConsole()
        {
            this.container.Show();
            this.Clear();

            Windows.WindowSystem.AddToHistory(this.GetWindow(), Windows.WindowObjectState.Enabled);
        }

        public void HideConsole()
        {
            container.Hide();
            Windows.WindowSystem.RemoveFromHistory(this.GetWindow());
        }

        public void MoveCaretTo(int position)
        {
            this.commandLine.SetCaretPosition(position);
        }

        public void MoveCaretToEnd()
        {
            this.commandLine.MoveCaretToEnd(false);
        }

        public void Focus()
        {
            this.commandLine.SetFocus();
        }

        public void Clear()
        {
            this.commandLine.SetText(string.Empty);
            selectionIndex = -1;
        }

        public void ClearQueue()
        {
            this.queue.Clear();
            this.UpdateQueue();
        }

        /// <summary>
        /// Needs a non-empty queue; the view reloads but no cell is added.
        /// </summary>
        public void ReplaceLastLine(string text)
        {
            this.queue.RemoveAt(this.queue.Count - 1);
            this.queue.Add(text);

            this.UpdateQueue();
        }

        /// <summary>
        /// Formatted lines are never reusable, so they get color markup.
        /// </summary>
        public void AddLine(string text, params object[] pars)
        {
            var reuseable = false;
            this.AddLine(string.Format(text, pars), reuseable);
        }

        public void AddLine(string text, bool reuseable = false)
        {
            if (!reuseable)
            {
                // Wrapping output in white rich text also keeps it out of IsReusable matches.
                text = string.Format("<color=#fff>{0}</color>", text);
            }

            this.queue.Add(text);
            if (reuseable) this.all.Add(text);

            this.commandQueue.Add();
            this.UpdateQueue();

            if (this.clearTime > 0f)
            {
                // Each line starts its own timer, so lines expire in roughly the order they were
                // added.
                this.StartCoroutine(this.RemoveFirst());
            }
        }
        
        /// <summary>
        /// Frame of the last accepted command; a second submission in the same frame is dropped.
        /// </summary>
        private int lastFrame;

        public void AddLineCmd(string text)
        {
            if (lockEvents == true)
            {
                return;
            }
            
            if (string.IsNullOrEmpty(text) == true)
            {
                return;
            }
            
            if (lastFrame == Time.frameCount)
            {
                return;
            }

            // Rejected text is kept in the input field, because Clear runs only after this check.
            if (!this.onCommandCheck(text))
            {
                return;
            }

            // The raw text is logged before the handler runs, so output the handler adds appears
            // below it.
            this.Clear();
            this.AddLine(text, true);

            this.onCommand(text);
            lastFrame = Time.frameCount;
        }

        private IEnumerator RemoveFirst()
        {
            if (this.clearTime <= 0f) yield break;

            yield return new WaitForSeconds(this.clearTime);

            // After the delay the oldest line is removed, whatever it is.
            if (this.queue.Count > 0)
            {
                this.queue.RemoveAt(0);
                this.UpdateQueue();
            }
        }

        public void UpdateQueue()
        {
            this.commandQueue.UpdateQueue();
        }

        /// <summary>
        /// Both delegates must be set before any input is submitted, because AddLineCmd calls them
        /// directly.
        /// </summary>
        public void Register(Action<string> onCommand, Func<string, bool> onCommandCheck)
        {
            this.onCommand = onCommand;
            this.onCommandCheck = onCommandCheck;
        }
    }
}
