/// <summary>
/// 푸시 게이트웨이 base 
/// </summary>
	public class IxvaVelFenretoPushBase
	{
		//constructor
		public 	IxvaVelFenretoPushBase ()
		{
		}
		
		//	푸시 초기화 
	public virtual void InitFenretoPush(string gameCode, string locale, string zone, bool isLogging, IxvaVelFenretoPushHandler.PushRegistedCallbackFunc pushRegistedCallbackFunc)
		{}

		//	푸시 초기화 실패 
	public virtual void  OnPushInitFail(string resultStr)
		{}

		//	서버에 등록 성공 
	public virtual void  OnPushRegistered(string resultStr)
		{}		 

		//	플랫폼으로 등록 해지 성공 
	public virtual void OnPushUnRegistered(string resultStr)
		{}
		
		//	푸시 타입 설정 
	public virtual void SetPushType(IxvaVelFenretoPushHandler.PushNotificationType	notificationType)
		{}
	
		//	푸시 진동 패턴 설정 
	public virtual void SetPushVibePattern(long[] vibePattern)
		{}

	
		//	푸시 갱신 
	public virtual void UpdateFenretoPush(string userKey, bool allowPush, IxvaVelFenretoPushHandler.PushUpdateCallbackFunc pushUpdateCallbackFunc)
		{}		
		
	public virtual void OnUpdatePush(string resultStr)
		{}
		
	public virtual void GetRegistrationData()
		{}		

		
	}
