/*
 * Keeps a fixed-capacity set of toggle buttons, each a parent object with an optional child panel.
 * Selection is drawn through the three-argument Select, which the other selection methods call for
 * every added pair. Init has to run before Add because it allocates the array.
 */
using UnityEngine;

public class CustomToggleUI
{
	public class cPairObject
	{ 
		//! 대분류 객체
		public GameObject m_cParent = null;
		//! 소분류 객체
		public GameObject m_cChild = null;
	}   
	
	// 최대 개수
	public int m_iCount = 0;
	// 현재 추가된 개수
	public int m_iCrruent = 0;
	//! 오브젝트 쌍
	public cPairObject[] m_cObject = null;
	
	//! 개수 초기화 & 할당
	public void Init(int iCount)
	{
		m_iCount = iCount;
		m_cObject = new cPairObject[m_iCount];
	}
	//! 새로운 오브젝트 쌍을 추가한다.
	public void Add(GameObject cObject, GameObject cChild = null)
	{
		// Once capacity is reached, further pairs are ignored without notice.
		if ( m_iCount <= m_iCrruent )
			return;
		
		m_cObject[m_iCrruent] = new cPairObject();
		m_cObject[m_iCrruent].m_cParent = cObject;
		m_cObject[m_iCrruent].m_cChild = cChild;
		m_iCrruent++;
	}
	
	public void Select ( GameObject cObject )
	{
		for ( int i = 0; i < m_iCrruent; i++ )
		{
			bool bSelect = false;
			// Matching is by reference; if no parent matches, every pair ends up unselected.
			if ( cObject == m_cObject[i].m_cParent )
			{
				bSelect = true;
			}
			this.Select ( i, bSelect );
		}
	}
	
	public void Select ( int iIdex )
	{
		for ( int i = 0; i < m_iCrruent; i++ )
		{
			bool bSelect = false;
			if ( iIdex == i )
			{
				bSelect = true;
			}
			this.Select ( i, bSelect );
		}
	}

	public void AllUnSelect()
	{
		for ( int i = 0; i < m_iCrruent; i++ )
		{
			this.Select ( i, false );
		}
	}

	// 해당객체 활/비 활성화
	public void Select ( int iIndex, bool bSelect )
	{
		// Selecting shows the NomalOff_img child and hides NomalOn_img. The child panel, when
		// present, is shown only while the pair is selected.
		m_cObject[iIndex].m_cParent.transform.FindChild("NomalOff_img").gameObject.SetActive ( bSelect );
		m_cObject[iIndex].m_cParent.transform.FindChild("NomalOn_img").gameObject.SetActive ( !bSelect );
		if ( null !=  m_cObject[iIndex].m_cChild )
			m_cObject[iIndex].m_cChild.SetActive ( bSelect );
	}
}
