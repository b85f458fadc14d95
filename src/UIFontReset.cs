using UnityEngine;

public class UIFontReset : MonoBehaviour
{
	Font dynamicFont;
    int fontWidth;
    int fontHeight;
    int curFirst;
    int curMiddle;
    int curEnd;
    int count;
	int CharInputMax = 5;//한글자 이상일수도 있으니까

	void Awake()
	{
        UILabel uiLabel = transform.GetComponent<UILabel>();
		dynamicFont = uiLabel.trueTypeFont;
		dynamicFont.textureRebuildCallback += RebuildEvent;
		fontWidth = dynamicFont.material.mainTexture.width;
		fontHeight = dynamicFont.material.mainTexture.height;
    }

	void OnDestroy()
	{
		if( dynamicFont != null )
		{
			dynamicFont.textureRebuildCallback -= RebuildEvent;
		}
	}

    //폰트 다시 불러오기
    /// <summary>
    /// InvokeRepeating Start without delay, repeating every 5 seconds
    /// </summary>
    public void RebuildEvent()
    {
        fontWidth = dynamicFont.material.mainTexture.width;
        fontHeight = dynamicFont.material.mainTexture.height;
        InvokeRepeating("CheckSize", 0f, 5f);
    }

    //그릴게 있을때만 사이즈를 조사하면서 루프를 돌고 그릴게  없을 때까지만 루프돈다.
    void CheckSize()
    {
		//그전이랑 사이즈가 다르지 않으면
		if( dynamicFont.material.mainTexture.width == fontWidth )
		{
			//텍스쳐 높이확인
			if(  dynamicFont.material.mainTexture.height == fontHeight )
			{
				//타입에 맞는 글씨를 다 그렸는지 확인하기
				for(int i = 0; i < CharInputMax ; i++, count++)
				{
					char curChar = GetChar(curFirst,curMiddle,curEnd);

					CharacterInfo chInfo;
					bool test = dynamicFont.GetCharacterInfo( curChar, out chInfo );

					//만약 없다면 다시 그리기
		    		if( chInfo.index == 0 )
					{
						dynamicFont.RequestCharactersInTexture(curChar.ToString());
					}

					//한칸 진행
					switch(count % 3)
					{
						case 0: //초성칸
							curFirst = curFirst + 1;
							break;
						case 1: //중성칸
							curMiddle = curMiddle + 1;
							break;
						case 2://종성칸
							curEnd = curEnd + 1;
							break;
					}

				}

				CharInputMax = CharInputMax+5;


				//최고 20개 까지는 한번에 넣어준다.
				if(CharInputMax > 20 )
				{
					BreakCheckSize();
				}

				return;
			}


		}

		BreakCheckSize();

    }

	void BreakCheckSize()
	{
		CancelInvoke("CheckSize");
		curFirst = 0;
		curMiddle = 0;
		curEnd = 0;
		count = 0;
		CharInputMax = 5;
	}

	//초성중성종성을 받아서 글자 반환
	//0xAC00 : 한글의 시작 코드
	char GetChar( int inCurFirst,  int inCurMiddle,  int inCurEnd )
	{
		char curWord;
		ushort Start = 0xAC00;
		int Code = (Start + ((inCurFirst * 21) + inCurMiddle ) * 28) + inCurEnd;
		curWord = System.Convert.ToChar(Code);
		
		return curWord;
	}

}
