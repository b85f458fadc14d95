using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Polls CameraTrigger.isEnter and sends isTrue or isFalse. With count unset, it fires once per
/// entry. With count set, it fires when count.Value changes and decrements count on exits.
/// </summary>
[ActionCategory( "Raven Camera" )]
public class CheckCameraTrigger : FsmStateAction
{
	GameObject		gameObject;
	CameraTrigger	cameraTrigger;
	
	bool			bCheckInTrigger;
	int				prevCount;
	
	// 카운트를 두 번 카운트 되는 것을 막기 위한 스위치를 넣어줬다.
	bool			bSwitch;
	// 카운트가 한번에 두번씩 감소되는 에러 때문에 추가.
	bool			bRunEvent;
	
	bool			bCheckLoop;
	
	public FsmEvent isTrue;
	public FsmEvent isFalse;
	
	public bool everyFrame;
	
	// 몇 개의 Enter/Exit가 필요한지 검사 한다
	// CameraTrigger에는 복잡도를 줄이기 위해 Frame비교를 하지 않고 있다
	// 셋팅하지 않으면 Frame비교를, 셋팅하면 Count만큼 비교를 한다
	public FsmInt count;
	
	public override void Reset()
	{
		isTrue			= null;
		isFalse			= null;

		everyFrame		= false;
	}
	
	public override void Awake()
	{
		base.Awake();
		
		// 초기화
		prevCount		= count.IsNone ? -1 : count.Value;
		bCheckInTrigger	= false;
		bCheckLoop		= false;
	}
	
	public override void OnEnter()
	{
		gameObject		= base.Owner;
		cameraTrigger	= gameObject.GetComponent<CameraTrigger>();
	}
	
	public override void OnUpdate()
	{
		// 한번만 호출 되는 것을 방지
		// count를 한번만 할 것이라는 전제로, 0과 같거나 아래면 에베베
		// 지정된 카운트가 없거나,
		if( 0 >= count.Value && !count.IsNone )
		{
			// 한번만 체크하고 싶거나,
			if( !everyFrame )
			{
				// 끝냄
				base.Finish();
			}
			
			// -1의 경우도 이하의 값이므로 막자아
			return;
		}
		
		// 트리거에 들어간 상태인가?
		if( bCheckInTrigger )
		{
			// 들어갔다가 나왔는데..
			if( !cameraTrigger.isEnter )
			{
				// 지정된 Count가 없으면, frame으로 비교한다		
				if( count.IsNone )
				{
					// 아직 나오지 않았어요!!
					if( bRunEvent )
					{
						// Leaving the trigger clears bCheckLoop, so the next entry can fire again.
						bCheckLoop = false;
						bRunEvent = false;
					}
				}
				// Count가 있을경우, Count로 비교한다
				else 
				{
					if( bRunEvent )
					{
						// bRunEvent limits this to one decrement per event. Once count reaches 0,
						// OnUpdate stops at its first check.
						count.Value--;
						bRunEvent = false;
					}
				}
			}
			// 트리거에 들어간 상태인데도, 들어왔다고 하는경우 인가?
			else 
			{
				// Frame으로 비교하는 경우
				if( count.IsNone )
				{
					// 한쪽만 보내고 싶은 경우인가?
					if( !bCheckLoop ) 
					{
						// bCheckLoop를 통해 한번 체크 했는지 여부를 체크해 놓고, Two-Way경우 대비
						bCheckLoop = true;
						
						// Toggling makes successive events alternate: entry sends isTrue, the next
						// one isFalse.
						if(bSwitch) { bSwitch = false; } else { bSwitch = true; }
						
						bool bList = bSwitch;
						Fsm.Event( bList == false ? isFalse : isTrue );
						
						// 실행 되었음으로 초기화
						bRunEvent = true;
						
						// 한번만 체크하고 싶다
						if( !everyFrame )
						{
							base.Finish();
						}
					}
				}
				// Count로 비교한다
				else
				{
					// Fires again only after count.Value has changed since the last event.
					if( prevCount != count.Value )					
					{
						if(bSwitch) { bSwitch = false; } else { bSwitch = true; }

						bool bList = bSwitch;
						Fsm.Event( bList == false ? isFalse : isTrue );
						
						// 실행 되었음으로 초기화
						bRunEvent = true;
						
						// 한번만 체크하고 싶다
						if( !everyFrame )
						{
							base.Finish();
						}
												
						prevCount = count.Value;
					}
				}
				
			}
			
			return;
		}
		// 트리거에 들어가지 않은 상태인가?
		else if( !bCheckInTrigger && cameraTrigger.isEnter )
		{
			// Count로 비교하는 경우
			if( !count.IsNone ) {
				if( prevCount == count.Value )
				{
					// bCheckInTrigger is only reset in Awake, so later passes stay in the
					// in-trigger branch.
					bCheckInTrigger = true;

					bSwitch = true;
					Fsm.Event( isTrue );
					
					// 실행 되었음으로 초기화
					bRunEvent = true;
					
					if( !everyFrame )
					{
						base.Finish();
					}
				}
				
			}
			else if( !bCheckLoop )
			{
				bCheckInTrigger = true;
				
				bSwitch = true;
				bCheckLoop = true;
				Fsm.Event( isTrue );
				
				// 실행 되었음으로 초기화
				bRunEvent = true;
				
				if( !everyFrame )
				{
					base.Finish();
				}
				
				return;
			}
		}
	}
	
	/// <summary>
	/// Flips bSwitch, so the next event goes to the opposite outcome.
	/// </summary>
	public void DoOneTime()
	{
		if(bSwitch) { bSwitch = false; } else { bSwitch = true; }
	}	
}
