// Stand-in for Unity's UI: a Text holds its string, and a Button's onClick calls its listeners
// when the host taps it with Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                listeners.ForEach(l => l());
            }
        }
    }
}
