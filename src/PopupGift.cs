using UnityEngine;

/// <summary>
/// The gift popup; the lobby opens it and hides its light effect while it is open.
/// </summary>
public class PopupGift : MonoBehaviour
{
}
