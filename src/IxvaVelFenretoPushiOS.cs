using UnityEngine;
using JsonFx.Json;


#if UNITY_IPHONE

/// <summary>
/// iOS에서 플레이 콜을 연동하여 서버리스 및 푸시 API를 연동
/// </summary>
public class IxvaVelFenretoPushiOS: IxvaVelFenretoPushBase 
{
	public IxvaVelFenretoPushiOS ()
	{
	}
	
}
#endif	//#if UNITY_IPHONE
