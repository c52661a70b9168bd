/*
 * Checks that the NotificationMessage copy constructor copies every field, so later changes to the
 * source do not reach the copy, and that a second IamOnlyOne object is destroyed while the first
 * stays.
 */
using System;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void NotificationCopyIsIndependentAndOnlyTheFirstIamOnlyOneStays()
	{
		NotificationMessage first = new NotificationMessage { Message = "Bảo trì", Type = NotificationMessage.MessageType.SCHEDULE, DisplayTime = new DateTime(2026, 12, 14), RepeatTimes = 3 };
		NotificationMessage copy = new NotificationMessage(first);
		first.Message = "khác";
		first.RepeatTimes = 1;
		Assert.Equal("Bảo trì", copy.Message);
		Assert.Equal(NotificationMessage.MessageType.SCHEDULE, copy.Type);
		Assert.Equal(new DateTime(2026, 12, 14), copy.DisplayTime);
		Assert.Equal(3, copy.RepeatTimes);

		// Starts the world so that the duplicate check can run on new objects.
		World.Start(null, false);
		GameObject one = new GameObject("one");
		one.AddComponent<IamOnlyOne>();
		GameObject two = new GameObject("two");
		two.AddComponent<IamOnlyOne>();
		Assert.True(one != null);
		// Unity's overloaded == reports a destroyed object as null, so this shows the second
		// object was destroyed.
		Assert.True(two == null);
	}
}
