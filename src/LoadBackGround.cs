/*
 * Swaps the loading-screen backdrop. Awake publishes the component as the static Instance and
 * hides every backdrop. Each load call hides the backdrops before enabling at most one. The enum
 * overload picks a backdrop directly, while the integer overload maps a range of indices to one
 * backdrop.
 */
using UnityEngine;

public class LoadBackGround : MonoBehaviour 
{
	//! 로드 맵 배경 종류
	public enum eLoadMapType
	{
		eNorthLand,		//	0
		eEastLand,		//	1
		eIceLand,		//	2
		eFrameLand,		//	3
		eSkyLand,		//	4
		ePVELand,		//  5
		eBossRaid,		//  6   보스레이드 맵
		eMAX_LOADMAP,   //  7

	}

	[HideInInspector]
	public static LoadBackGround Instance = null;

	public GameObject	NorthLand;
	public GameObject	EastLand;
	public GameObject	IceLand;
	public GameObject	FrameLand;
	public GameObject	SkyLand;
	public GameObject	PVELand;
	public GameObject	BossRaid;

	void Awake () 
	{
		Instance = this;

		NorthLand.SetActive(false);
		EastLand.SetActive(false);
		IceLand.SetActive(false);
		FrameLand.SetActive(false);
		SkyLand.SetActive(false);
		PVELand.SetActive(false);
		BossRaid.SetActive(false);
	}

	public void OnLoadMapBackground(eLoadMapType _eType)
	{
		NorthLand.SetActive(false);
		EastLand.SetActive(false);
		IceLand.SetActive(false);
		FrameLand.SetActive(false);
		SkyLand.SetActive(false);
		PVELand.SetActive(false);
		BossRaid.SetActive(false);

		// eMAX_LOADMAP has no case, so passing it leaves all backdrops hidden.
		switch(_eType)
		{
		case eLoadMapType.eNorthLand:
			NorthLand.SetActive(true);
			break;
		case eLoadMapType.eEastLand:
			EastLand.SetActive(true);
			break;
		case eLoadMapType.eIceLand:
			IceLand.SetActive(true);
			break;
		case eLoadMapType.eFrameLand:
			FrameLand.SetActive(true);
			break;
		case eLoadMapType.eSkyLand:
			SkyLand.SetActive(true);
			break;
		case eLoadMapType.ePVELand:
			PVELand.SetActive(true);
			break;

		case eLoadMapType.eBossRaid:
			BossRaid.SetActive(true);
			break;
		}
	}

	public void OnLoadMapBackgroundByIndex(int _nIndex)
	{
		NorthLand.SetActive(false);
		EastLand.SetActive(false);
		IceLand.SetActive(false);
		FrameLand.SetActive(false);
		SkyLand.SetActive(false);
		PVELand.SetActive(false);

        // Only indices 7 to 11 inclusive show NorthLand, so 9 shows it and 3 leaves every listed
        // backdrop hidden. This overload leaves BossRaid as it was.
        if (7 <= _nIndex && 11 >= _nIndex)
        {
            NorthLand.SetActive(true);
        }
        return;
    }
}
