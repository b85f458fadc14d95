using System.Collections.Generic;

/// <summary>
/// A node of a player's chain-skill tree. The root holds the current chain (1-based; 0 means no
/// chain running), the time left before another character advances it, and the chain's nodes;
/// each node says whether it blocks leaving the chain and which chain comes next, with its delay.
/// </summary>
public class Node_BaseData
{
	public float curChain;
	public float delayTime;
	public int blockExit;
	public float nextChain;
	public List<Node_BaseData> anims = new List<Node_BaseData>();

	public float get_curChain()
	{
		return curChain;
	}

	public float get_delayTime()
	{
		return delayTime;
	}

	public void set_delayTime( float _Time )
	{
		delayTime = _Time;
	}

	/// <summary>
	/// The node of a chain; chain 1 is the first node.
	/// </summary>
	public Node_BaseData get_Anim( float _Chain )
	{
		return anims[(int)_Chain - 1];
	}

	public int GetBlockExit()
	{
		return blockExit;
	}

	/// <summary>
	/// Moves the root on to the chain after this node, with this node's delay.
	/// </summary>
	public void MoveNextAnimation( ref Node_BaseData _Root )
	{
		_Root.curChain = nextChain;
		_Root.delayTime = delayTime;
	}
}
