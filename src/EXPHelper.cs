using System;
using System.Collections.Generic;
using UnityEngine;

public static class EXPHelper
{
	public static void Error(string msg)
	{
		Debug.DebugBreak ();
	}

	public static void RefPassObject<T>(ref T target, ref T source)
	{
		target = source;
	}

	/// <summary>
	/// Uniform pick over elemLength indices, or -1 for zero or less. For 4 the bounds are 0.25,
	/// 0.5, 0.75, 1.0, so a roll of 0.6 gives 2.
	/// </summary>
	public static int Probability(int elemLength)
	{
		
		if(0 >= elemLength)
			return -1;
		
		float[] prob = new float[elemLength];
		
		for(int i=0; i<elemLength; ++i)
		{
			// Calc cumul probability factor
			prob[i] = 1.0f/(float)elemLength;
			if(0 != i)
				prob[i] += prob[i-1];
		}
		
		float value = UnityEngine.Random.value;
		
		for(int i=0; i<elemLength; ++i)
		{
			if(value < prob[i])
				return i;
		}
		
		// Reached when the roll is not below the last bound, e.g. a roll of exactly 1.0.
		return elemLength-1;
		
	}


	/// <summary>
	/// Returning false for an index removes it from the draw.
	/// </summary>
	public delegate bool dgGenericProbCondition(int objectIdx);

	struct IndexProbability
	{
		public int Index;
		public float Probability;

		public IndexProbability(int index, float probability)
		{
			this.Index = index;
			this.Probability = probability;
		}
	}

	struct IndexProbabilityDepth
	{
		public int Index;
		public float Probability;
		public Int32 depth;

		public IndexProbabilityDepth(int index, float probability, int _depth)
		{
			this.Index = index;
			this.Probability = probability;
			this.depth = _depth;
		}
	}

	/// <summary>
	/// Weighted pick among indices that pass every condition. Returns false on null or empty input,
	/// or when no bound exceeds the roll.
	/// </summary>
	public static bool GenericProbRealtime(float[] probArr, dgGenericProbCondition[] condition, out int pickedIdx)
	{
		pickedIdx = 0;
		
		if (condition == null || (probArr == null || (probArr != null && 0 >= probArr.Length)))
			return false;

		List<IndexProbability> probList = new List<IndexProbability>();

		for(int i=0; i<probArr.Length; ++i)
		{
			probList.Add(new IndexProbability(i, probArr[i]));
		}
		
		// 1. 유효한 index의 목록을 구한다, invoke없는 index는 확률 증가
		List<int> idxList = new List<int>();

		for(int i=0; i<probArr.Length; ++i)
		{
			idxList.Add(i);
		}

		// 10 3 6 => 38, 152, 228
		// 38 6 => 152, 228
		float totalCondProb = .0f;
		int originLength = idxList.Count;

		// An index is dropped by the first condition it fails. Its weight goes into totalCondProb.
		for (int k = 0; k < condition.Length; k++)
		{
			for (int j = 0; j < originLength; j++)
			{
				if (condition[k].Invoke(idxList[j]) == false)
				{
					totalCondProb += probList[j].Probability;
					idxList.RemoveAt(j);
					probList.RemoveAt(j);
					originLength--;
					// Steps back so the element shifted into slot j is still tested.
					j--;
				}
			}
		}

		// 2. 유효한 index의 probability를 재생성 한다.
		for(int i = 0; i < probList.Count;i++)
		{
			probList[i] = new IndexProbability(i, probList[i].Probability);
		}

		// 3. sort순으로 소팅을 하고 sum원소로 만든뒤에, cond만큼 확률늘리고 스캔
		probList.Sort ((IndexProbability left, IndexProbability right) => {
			return  right.Probability.CompareTo(left.Probability);}
		);

		float value = UnityEngine.Random.value;
		// Weight left after removals. Each weight is divided by it, scaling the survivors up.
		float condProb = 1.0f - totalCondProb;

		// item 이 날라간만큼 확률을 더 높힌다
		for(int i=0; i<probList.Count; i++)
		{
			// plus
			if(i == probList.Count -1)
			{		
				probList[i] = new IndexProbability(probList[i].Index, 1f);
			}

			if(i > 0)
			{
				probList[i] = new IndexProbability(probList[i].Index, probList[i].Probability/condProb + probList[i-1].Probability);
				continue;
			}
			else
			{
				probList[i] = new IndexProbability(probList[i].Index, probList[i].Probability/condProb);
				continue;
			}
		}
		

		for(int i=0; i<probList.Count; ++i)
		{
			if(value < probList[i].Probability)
			{
				
				pickedIdx = idxList[probList[i].Index];
				return true;
			}
		}

		return false;

	}

	/// <summary>
	/// ST이랑 레벨 값이 배열로 들어온다
	/// skilldepth는 넣는데 조건 만들어진게 없다.
	/// 
	/// 몬스터의 레벨을 참조한다,  
	/// 실제로 결과는 기존 레벨보다 상위 레벨이 짤리는 방식이다
	/// </summary>
	/// <returns>The generic prob realtime.</returns>
	/// <param name="probArr">Prob arr.</param>
	/// <param name="skillDepth">Skill depth.</param>
	/// <param name="condition">Condition.</param>
	/// <param name="pickedIdx">Picked index.</param>
	public static bool GenericProbRealtime(float[] probArr, int[] skillDepth, dgGenericProbCondition[] condition, out int pickedIdx)
	{
		pickedIdx = 0;
		
		if (condition == null || (probArr == null || (probArr != null && 0 >= probArr.Length)))
			return false;

		List<IndexProbabilityDepth> probList = new List<IndexProbabilityDepth>();

		for(int i=0; i<probArr.Length; ++i)
		{
			probList.Add(new IndexProbabilityDepth(i, probArr[i], skillDepth[i]));
		}
		// 적절한 (condition) max(자신보다 같거나 낮은 모드) 를 찾는다.
		// 확률이 낮을수록 레벨이 높다.
		// 1. 유효한 index의 목록을 구한다, invoke없는 index는 확률 증가
		List<int> idxList = new List<int>();

		for(int i=0; i<probArr.Length; ++i)
		{
			idxList.Add(i);
		}

		// 10 3 6 => 38, 152, 228
		// 38 6 => 152, 228
		float totalCondProb = .0f;
		int originLength = idxList.Count;

		for (int k = 0; k < condition.Length; k++)
		{
			for (int j = 0; j < originLength; j++)
			{
				if (condition[k].Invoke(idxList[j]) == false)
				{
					totalCondProb += probList[j].Probability;
					idxList.RemoveAt(j);
					probList.RemoveAt(j);
					originLength--;
					j--;
				}
			}
		}
		// 해당 조건에서 레벨을 참조시킨다
		// 가장 높은 레벨이 필터링 됨, 그리고 남은것들중에서만 확률에 대해서 랜덤이 손쉽게 나온다
		int maxDep = 10000;
		for (int i = 0; i < probList.Count;i++)
		{
			if (maxDep > probList[i].depth)
				maxDep = probList[i].depth;
		}

		originLength = idxList.Count;
		for (int i = 0; i < originLength; i++)
		{
			if (maxDep != probList[i].depth)
			{
				// Entries at other depths give their weight to totalCondProb, like failed
				// conditions.
				totalCondProb += probList[i].Probability;
				idxList.RemoveAt(i);
				probList.RemoveAt(i);
				originLength--;
				i--;
			}
		}

		// 2. 유효한 index의 probability를 재생성 한다.
		for(int i = 0; i < probList.Count;i++)
		{
			probList[i] = new IndexProbabilityDepth(i, probList[i].Probability, probList[i].depth);
		}


		
		// 3. sort순으로 소팅을 하고 sum원소로 만든뒤에, cond만큼 확률늘리고 스캔
		probList.Sort ((IndexProbabilityDepth left, IndexProbabilityDepth right) => {
			return  right.Probability.CompareTo(left.Probability);}
		);

		float value = UnityEngine.Random.value;
		// Example: weights 0.5, 0.3, 0.2 where 0.2 fails. condProb is 0.8, the bounds become 0.625
		// and 1, and a roll of 0.7 picks the second entry.
		float condProb = 1.0f - totalCondProb;

		// item 이 날라간만큼 확률을 더 높힌다
		for(int i=0; i<probList.Count; i++)
		{
			// plus
			if(i == probList.Count -1)
			{		
				// The last bound is forced to 1, so any roll below 1 lands on an entry.
				probList[i] = new IndexProbabilityDepth(probList[i].Index, 1f, probList[i].depth);
				continue;
			}

			if(i > 0)
			{
				probList[i] = new IndexProbabilityDepth(probList[i].Index, probList[i].Probability/condProb + probList[i-1].Probability, probList[i].depth);
				continue;
			}
			else
			{
				probList[i] = new IndexProbabilityDepth(probList[i].Index, probList[i].Probability/condProb, probList[i].depth);
				continue;
			}
		}
		
		
		for(int i=0; i<probList.Count; ++i)
		{
			if(value < probList[i].Probability)
			{
				
				pickedIdx = idxList[probList[i].Index];
				return true;
			}
		}
		
		return false;
		
	}
}
