using UnityEngine;

/// <summary>
/// The board's bet slider popup; a started round closes it.
/// </summary>
public class PopupSlider : MonoBehaviour
{
}
