using UnityEngine;

/// <summary>
/// IAP 관련 정보 처리 및 플레이 콜 
/// </summary>
#if UNITY_IPHONE
public class IxvaVelFenretoIAPiOS : IxvaVelFenretoIAPBase
{
	public IxvaVelFenretoIAPiOS ()
	{
	}
	
}
#endif //#if UNITY_IPHONE
