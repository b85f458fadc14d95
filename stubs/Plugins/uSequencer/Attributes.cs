// Stand-in for the uSequencer plug-in: see README.md.
using System;

[AttributeUsage(AttributeTargets.Class)]
public sealed class USequencerEventAttribute : Attribute
{
	public readonly string EventPath;
	public USequencerEventAttribute(string eventPath) { EventPath = eventPath; }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class USequencerFriendlyNameAttribute : Attribute
{
	public readonly string FriendlyName;
	public USequencerFriendlyNameAttribute(string friendlyName) { FriendlyName = friendlyName; }
}
