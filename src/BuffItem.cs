using UnityEngine;

public class BuffItem
{
      private TORRALOR.TorraLorInt _TORRALOR_code = new TORRALOR.TorraLorInt();
      private TORRALOR.TorraLorFloat _TORRALOR_nowCoolTime = new TORRALOR.TorraLorFloat();
      private TORRALOR.TorraLorFloat _TORRALOR_maxCoolTime = new TORRALOR.TorraLorFloat();
      private TORRALOR.TorraLorFloat _TORRALOR_fillAmount = new TORRALOR.TorraLorFloat();
      private TORRALOR.TorraLorInt _TORRALOR_activate = new TORRALOR.TorraLorInt();

      private int _code { /*int _code 인덱스 값*/
             get{ return _TORRALOR_code.get();}
             set{ bool result = _TORRALOR_code.set(value);}
      }

      private float _nowCoolTime { /*float 남은 쿨타임*/
             get{ return _TORRALOR_nowCoolTime.get();}
             set{ bool result = _TORRALOR_nowCoolTime.set(value);}
      }

      private float _maxCoolTime { /*float 전체 쿨타임*/
             get{ return _TORRALOR_maxCoolTime.get();}
             set{ bool result = _TORRALOR_maxCoolTime.set(value);}
      }

      private float _fillAmount { /*float 쿨타임 돌아가는 값*/
             get{ return _TORRALOR_fillAmount.get();}
             set{ bool result = _TORRALOR_fillAmount.set(value);}
      }

      private bool _activate { /*bool 사용중인지...*/
             get{ return _TORRALOR_activate.get() == 1 ? true : false;}
             set{ bool result = _TORRALOR_activate.set(value ? 1 : 0);}
      }

      private GameObject _iconObj; //아이콘...
      private UISprite _sprite; //스프라이트... 

      public bool IsActivate { get{return _activate;}set{_activate = value;} }
      public float coolTime { get{return _maxCoolTime;}}
      public float nowCoolTime { get{return _nowCoolTime;}set{_nowCoolTime = value;} }
      public UISprite spriteObj { get{return _sprite;} }

      public BuffItem(){}

      /**
      	\public construct
      	\param int code
      	\param float coolTime
      	\param UISprite sprite
      	\detail
      	Initialize BuffItem using some parameters.
      */
      public BuffItem(int code, float coolTime, UISprite sprite) /*쿨타임 돌아가는 object, 쿨타임*/
      {
          _code = code;
          _maxCoolTime = coolTime;
          _nowCoolTime = _maxCoolTime;
          _sprite = sprite;
          _activate = true;
      }

      /**
      	\public construct
      	\param int code
      	\param float coolTime
      	\param GameObject obj
      	\detail
      	Initialize BuffItem using some parameters.
      */
      public BuffItem(int code, float coolTime, GameObject obj) /*쿨타임 돌아가는 object, 쿨타임*/
      {
          _code = code;
          _maxCoolTime = coolTime;
          _nowCoolTime = _maxCoolTime;
          _fillAmount = _nowCoolTime * 100.0f / (_maxCoolTime * 100.0f);

          _iconObj = obj;
          if(null != _iconObj)
          {
              _sprite = _iconObj.GetComponent<UISprite>();
              _sprite.fillAmount = _fillAmount;
          }
          _activate = true;
      }
}
