using System;

[Serializable]
public class MarketAchieveData
{

#region variable_member

	public int Index;									// Index
	public int AchieveCode;								// 업적 코드
	public int Step;									// 완료 단계
	public int Opt;										// 옵션
	public string ID_Google;							// 구글 업적 아이디
	public string ID_Apple;								// 애플 업적 아이디
	
	#endregion

	#region constructor
	
	public MarketAchieveData()
	{
	}
	
	#endregion
	
	
	#region data_write

	/// <summary>
	/// 정보를 초기화합니다
	/// </summary>
	public void Reset()
	{
		Index=0;
		AchieveCode=0;
		Step=0;
		Opt=0;
		ID_Google = string.Empty;
		ID_Apple = string.Empty;
	}

	#endregion


}
