/*
 * Serializable reward entry holding a type, a trophy threshold and an asset that is read according
 * to the type.
 */
using System;
using UnityEngine.Serialization;

[Serializable]
public class TrophyRoadRewardData
{
   public enum TrophyRoadRewardType
   {
      Character
   }

   public TrophyRoadRewardType rewardType;
   public int reachedTrophyCount;
   public UnityEngine.Object  data;
}
