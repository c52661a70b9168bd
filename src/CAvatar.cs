/*
 * Only exposes an avatar sprite; it has no logic of its own.
 */
using UnityEngine;

public class CAvatar : MonoBehaviour
{
	public UISprite sprAvatar;
}
