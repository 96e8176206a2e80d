// Stand-in for the Unity engine (plain own code, not Unity's): the UI widgets that the scripts read and the host clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> _calls = new List<Action>();
            public void AddListener(Action call) => _calls.Add(call);

            internal void Invoke()
            {
                foreach (var call in _calls.ToArray())
                {
                    try { call(); }
                    catch (Exception e) { Debug.LogError(e); }
                }
            }
        }

        /// <summary>The host's click: it reaches an active button with no CanvasGroup above it that is not interactable or lets rays through.</summary>
        internal bool Click()
        {
            if (!isActiveAndEnabled) return false;
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup group && (!group.interactable || !group.blocksRaycasts)) return false;
            onClick.Invoke();
            return true;
        }

        protected internal override Component Copy()
        {
            var copy = (Button)base.Copy();
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
