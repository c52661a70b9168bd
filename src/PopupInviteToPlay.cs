using UnityEngine;

/// <summary>
/// The popup that invites players to the board; a started round closes it.
/// </summary>
public class PopupInviteToPlay : MonoBehaviour
{
}
