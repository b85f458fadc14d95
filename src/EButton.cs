using System;

/// <summary>
/// Training popup buttons, one bit each.
/// </summary>
[Flags]
public enum EButton
{
	eButton_OK = 0x01,
	eButton_Cancel = 0x02,
	eButton_Purchase = 0x04,
}
