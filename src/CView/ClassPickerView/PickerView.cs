/*
 * Wraps an ActionView as the whole content of a picker-like control and mirrors a chosen value
 * onto it. Setting ValueText copies the text into the ActionView's placeholder. A non-empty value
 * also switches the button flag on and marks the control as selected and visible. Taps on the
 * ActionView raise HandlerOnCommand only while that flag is on. PickerClear resets the flag and
 * the selection mark, then resets the ActionView.
 */
using System;
using Xamarin.Forms;

namespace CaldeNo.CView.ClassPickerView
{
    public class PickerView : ContentView
    {
        public ActionView ActionConfig;
        private string _valueText;
        public string ValueText
        {
            get
            {
                return _valueText;
            }
            set
            {
                _valueText = value;
                ActionConfig.PlaceholderLabel = value;
                // An empty or null value only clears IsItemSelected, so the button flag and the
                // visibility keep whatever state they had before.
                if (!string.IsNullOrEmpty(value))
                {
                    ActionConfig.IsButtonTurn = true;
                    IsItemSelected = true;
                    IsVisible = true;
                }
                else
                {
                    IsItemSelected = false;
                }
            }
        }

        public bool IsItemSelected { get; set; }

        public void PickerClear(bool turnButton = false)
        {
            ActionConfig.IsButtonTurn = turnButton;
            IsItemSelected = false;
            ActionConfig.ActionReset();
        }

        public event EventHandler HandlerOnCommand;

        public PickerView()
        {
            this.ActionConfig = new ActionView
            {
                TitleColorEnabled = Color.Black,
                PlaceholderColorEnabled = Color.FromHex("BFB7B4"),
                BackgroundColorEnabled = Color.Transparent,
                BorderColorEnabled = Color.FromHex("737373")
            };
            this.ActionConfig.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (!ActionConfig.IsButtonTurn) return;
                    // The event is raised with a null sender and null args, so a handler can't
                    // tell which picker raised it.
                    HandlerOnCommand?.Invoke(null, null);
                })
            });
            Content = ActionConfig;
        }
    }
}
