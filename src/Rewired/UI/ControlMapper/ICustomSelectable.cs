using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rewired.UI.ControlMapper {

    /// <summary>
    /// Implemented by a custom UnityEngine.UI.Selectable subclass that supports additional states.
    /// </summary>
    public interface ICustomSelectable : ICancelHandler {
        /// <summary>
        /// The custom disabled + highlighted Sprite state.
        /// </summary>
        Sprite disabledHighlightedSprite { get; set; }

        /// <summary>
        /// The custom disabled + highlighted Color state.
        /// </summary>
        Color disabledHighlightedColor { get; set; }

        /// <summary>
        /// The custom disabled + highlighted State Animation Trigger state.
        /// </summary>
        string disabledHighlightedTrigger { get; set; }

        /// <summary>
        /// Custom automatic navigation from code.
        /// </summary>
        bool autoNavUp { get; set; }

        /// <summary>
        /// Custom automatic navigation from code.
        /// </summary>
        bool autoNavDown { get; set; }

        /// <summary>
        /// Custom automatic navigation from code.
        /// </summary>
        bool autoNavLeft { get; set; }

        /// <summary>
        /// Custom automatic navigation from code.
        /// </summary>
        bool autoNavRight { get; set; }

        /// <summary>
        /// Implement a cancel event.
        /// </summary>        
        event UnityAction CancelEvent;
    }
}
