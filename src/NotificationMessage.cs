/*
 * Notification record with a direct or scheduled type, an optional display time and default
 * display and repeat settings; the second constructor copies every field from another instance
 * into a new one.
 */
using System;

public class NotificationMessage
{
	public enum MessageType : byte
	{
		DIRECT,
		SCHEDULE
	}

	public string Message;

	public MessageType Type;

	public DateTime? DisplayTime;

	public int DisplayDuration = 8;

	public int RepeatTimes = 600;

	public int RepeatDuration = 10;

	public NotificationMessage()
	{
	}

	public NotificationMessage(NotificationMessage notify)
	{
		this.Message = notify.Message;
		this.Type = notify.Type;
		this.DisplayTime = notify.DisplayTime;
		this.DisplayDuration = notify.DisplayDuration;
		this.RepeatTimes = notify.RepeatTimes;
		this.RepeatDuration = notify.RepeatDuration;
	}

	public string TAG()
	{
		return "NOTIFICATION";
	}
}
