using System;

/// <summary>
/// Marks a server error value with the way the client reacts to it (HttpGameServer.printError
/// reads the code of the attribute on an error enum's member).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ErrorCode : Attribute
{
	/// <summary>
	/// How the client reacts to an error. The int value is the Type column of the error table.
	/// </summary>
	public enum Code
	{
		errNone = 0,
		errQuit,
		errRestart,
		errRetry,
		errAlreadyExistNickname,
		errWrongString,
	}

	public Code code;

	public ErrorCode(Code code)
	{
		this.code = code;
	}
}
