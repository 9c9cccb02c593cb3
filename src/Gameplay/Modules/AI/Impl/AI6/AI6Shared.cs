/*
 * Static helpers for an AI that read the current battle's points, routes, players, morale and
 * parameters and turn them into numbers for decisions, plus two calls that act on a point.
 * ReducePoints is the core: it walks Battle.current.gameplay.points, keeps the points a filter
 * accepts and folds them through a reducer. The own and enemy distance queries pair one of two
 * cached filters with a min, max or sum reducer over route lengths. A route length of -1 marks an
 * unconnected pair, and every distance reducer skips it. Most methods read Battle.current, so they
 * need a battle to be current.
 */
namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6
{
	using BRINOLIO.Database;
	using BRINOLIO.Gameplay.Modules.Gameplay;
	using BRINOLIO.Gameplay.Modules.Mods;
	using BRINOLIO.Gameplay.Modules.Routes;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public static class AI6Shared
	{
		public const float distanceFactorMw2ToMw1 = 1.0f/15.0f;

		public const int maxUnitsInOneRow = 8;

		// Remove element from list fast, without keeping the order, by replacing it with the last element instead.
		public static void RemoveAtFast<T>(this List<T> list, int index)
		{
			// Runs in constant time and changes the order. Example: removing index 1 from
			// [a,b,c,d] gives [a,d,c]. For the last index, the element is written onto itself and
			// then dropped. An empty list gives lastIndex -1, which makes the indexer throw
			// ArgumentOutOfRangeException.
			int lastIndex = list.Count-1;
			list[index] = list[lastIndex];
			list.RemoveAt(lastIndex);
		}

		public static int FloatSign(float f)
		{
			// Both 0 and -0 return 0. NaN fails both comparisons, so it also returns 0.
			if (f < 0.0f)
			{
				return -1;
			}
			else if (f > 0.0f)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}

		public static TResult ReducePoints<TResult, TFilterContext1, TFilterContext2, TReducerContext>(
			Func<TFilterContext1, TFilterContext2, PointInfo, bool> filter,
			TFilterContext1 filterContext1,
			TFilterContext2 filterContext2,
			Func<TReducerContext, TResult, PointInfo, TResult> reducer,
			TReducerContext reducerContext,
			TResult defaultValue)
		{
			// Runs the full overload and discards the count of accepted points.
			int totalProcessed;
			return ReducePoints(filter, filterContext1, filterContext2, reducer, reducerContext, defaultValue, out totalProcessed);
		}

		public static TResult ReducePoints<TResult, TFilterContext1, TFilterContext2, TReducerContext>(
			Func<TFilterContext1, TFilterContext2, PointInfo, bool> filter,
			TFilterContext1 filterContext1,
			TFilterContext2 filterContext2,
			Func<TReducerContext, TResult, PointInfo, TResult> reducer,
			TReducerContext reducerContext,
			TResult defaultValue,
			out int totalProcessed)
		{
			// Contexts are passed in as arguments, so the static cached delegates below can serve
			// every call. If no point passes the filter, defaultValue comes back unchanged and
			// totalProcessed stays 0.
			TResult value = defaultValue;

			List<PointInfo> points = Battle.current.gameplay.points;

			totalProcessed = 0;
			for (int i = 0; i < points.Count; i++)
			{
				PointInfo point = points[i];

				bool isValidPoint = filter(filterContext1, filterContext2, point);
				if (!isValidPoint)
				{
					continue;
				}

				value = reducer(reducerContext, value, point);

				// Counts each accepted point even when the reducer leaves the value as it was. The
				// averages below depend on this.
				totalProcessed++;
			}

			return value;
		}

		static bool FilterOwnPoints(PointInfo sourcePoint, Player player, PointInfo point)
		{
			// Excluding the source point stops a point from being measured against itself.
			return point != sourcePoint && point.GetOwner() == player;
		}

		static bool FilterEnemyPoints(PointInfo sourcePoint, Player player, PointInfo point)
		{
			Player pointOwner = point.GetOwner();
			// Drops the source point, points of players allied with the given player, and points
			// whose owner is neutral.
			return point != sourcePoint && !Battle.current.players.InAlliance(pointOwner, player) && !pointOwner.info.isNeutral;
		}

		public static float GetDistanceBetweenPoints(PointInfo point1, PointInfo point2)
		{
			Routes.Module routesModule = Battle.current.routes;

			bool found;
			// The found flag is ignored. Only a null route decides the result.
			Routes.Module.Route route = routesModule.Find(point1, point2, out found);
			if (route != null)
			{
				return route.GetAILength();
			}
			else
			{
				// Means the two points have no route. Callers test for a negative value and skip
				// it.
				return -1.0f;
			}
		}

		static bool IsObjectivePoint(PointInfo point, ModType modes)
		{
			// modes is a flag set. A point counts if it matches any mode that is enabled.
			if ((modes & ModType.Domination) != 0 && point.isDominationPoint)
			{
				return true;
			}

			if ((modes & ModType.KingOfTheHill) != 0 && point.isKingOfTheHillPoint)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Delegates are created once here, so each query passes the same instances.
		/// </summary>
		static Func<PointInfo, Player, PointInfo, bool> filterOwnPoints = FilterOwnPoints;
		static Func<PointInfo, Player, PointInfo, bool> filterEnemyPoints = FilterEnemyPoints;

		static Func<PointInfo, float, PointInfo, float> calculateMinDistance = CalculateMinDistance;
		static Func<PointInfo, float, PointInfo, float> calculateMaxDistance = CalculateMaxDistance;
		static Func<PointInfo, float, PointInfo, float> calculateTotalDistance = CalculateTotalDistance;

		static float CalculateMinDistance(PointInfo sourcePoint, float currentMinDistance, PointInfo point)
		{
			float distance = GetDistanceBetweenPoints(sourcePoint, point);
			// Unrouted points give -1 and are ignored, so they never become the minimum.
			return distance >= 0.0f ? Mathf.Min(currentMinDistance, distance) : currentMinDistance;
		}

		static float CalculateMaxDistance(PointInfo sourcePoint, float currentMaxDistance, PointInfo point)
		{
			float distance = GetDistanceBetweenPoints(sourcePoint, point);
			return distance >= 0.0f ? Mathf.Max(currentMaxDistance, distance) : currentMaxDistance;
		}

		static float CalculateTotalDistance(PointInfo sourcePoint, float currentTotalDistance, PointInfo point)
		{
			float distance = GetDistanceBetweenPoints(sourcePoint, point);
			return distance >= 0.0f ? currentTotalDistance + distance : currentTotalDistance;
		}

		public static float GetMinDistanceToOwnPoints(PointInfo point, Player player)
		{
			float minDistance = ReducePoints(
				filterOwnPoints, point, player,
				calculateMinDistance, point, float.MaxValue);

			// The float.MaxValue seed survives only when no own point is reachable by route. That
			// case reports 0.
			return minDistance != float.MaxValue ? minDistance : 0.0f;
		}

		public static float GetMaxDistanceToOwnPoints(PointInfo point, Player player)
		{
			// With a seed of 0, having no reachable own point also gives 0.
			float maxDistance = ReducePoints(
				filterOwnPoints, point, player,
				calculateMaxDistance, point, 0.0f);

			return maxDistance;
		}

		public static float GetAvgDistanceToOwnPoints(PointInfo point, Player player)
		{
			int totalProcessed;
			float totalDistance = ReducePoints(
				filterOwnPoints, point, player,
				calculateTotalDistance, point, 0.0f, out totalProcessed);

			// The divisor counts every own point, routed or not. Example: one own point 10 away by
			// route and one with no route give 10 / 2 = 5.
			return totalProcessed > 0 ? totalDistance / totalProcessed : 0.0f;
		}

		public static float GetMinDistanceToEnemyPoints(PointInfo point, Player player)
		{
			float minDistance = ReducePoints(
				filterEnemyPoints, point, player,
				calculateMinDistance, point, float.MaxValue);

			return minDistance != float.MaxValue ? minDistance : 0.0f;
		}

		public static float GetMaxDistanceToEnemyPoints(PointInfo point, Player player)
		{
			float maxDistance = ReducePoints(
				filterEnemyPoints, point, player,
				calculateMaxDistance, point, 0.0f);

			return maxDistance;
		}

		public static float GetAvgDistanceToEnemyPoints(PointInfo point, Player player)
		{
			int totalProcessed;
			float totalDistance = ReducePoints(
				filterEnemyPoints, point, player,
				calculateTotalDistance, point, 0.0f, out totalProcessed);

			// Follows the same rule as the own average: unrouted enemy points add nothing to the
			// sum but still count in the divisor.
			return totalProcessed > 0 ? totalDistance / totalProcessed : 0.0f;
		}

		public static float GetMinDistanceToEnemyPointsFromOwnPoints(Player player)
		{
			float minDistance = float.MaxValue;

			List<PointInfo> points = Battle.current.gameplay.points;

			for (int i = 0; i < points.Count; i++)
			{
				PointInfo point1 = points[i];
				Player owner1 = point1.GetOwner();
				if (owner1.info.isNeutral)
				{
					continue;
				}
				// Starting j at i visits each unordered pair once, and also pairs a point with
				// itself. The condition below accepts either orientation, since the player's point
				// may come first or second.
				for (int j = i; j < points.Count; j++)
				{
					PointInfo point2 = points[j];
					Player owner2 = point2.GetOwner();
					if (owner2.info.isNeutral)
					{
						continue;
					}
					if ((owner1 == player && !Battle.current.players.InAlliance(owner2, player)) ||
						(owner2 == player && !Battle.current.players.InAlliance(owner1, player)))
					{
						// A negative value means no route joins the pair, so it is skipped and
						// cannot become the minimum.
						float distance = GetDistanceBetweenPoints(point1, point2);
						minDistance = distance >= 0.0f ? Mathf.Min(minDistance, distance) : minDistance;
					}
				}
			}

			// 0 means no qualifying pair has a route between its points.
			return minDistance == float.MaxValue ? 0.0f : minDistance;
		}

		public static int GetObjectivePointsCount(ModType modes, Player player = null)
		{
			int objectivePointsCount = 0;

			List<PointInfo> points = Battle.current.gameplay.points;

			for (int i = 0; i < points.Count; i++)
			{
				PointInfo point = points[i];
				
				if (!IsObjectivePoint(point, modes))
				{
					continue;
				}

				Player pointOwner = point.GetOwner();

				// A null player counts objective points of every owner, neutral ones included.
				if (player == null || player == pointOwner)
				{
					objectivePointsCount++;
				}
			}

			return objectivePointsCount;
		}

		public static int GetRoadsCountWithinTowerRange(PointInfo point)
		{
			int roadsCount = 0;

			List<Routes.Module.Route> routes = Battle.current.routes.GetList();

			for (int i = 0; i < routes.Count; i++)
			{
				Routes.Module.Route route = routes[i];

				// A route counts when its spline reports positive coverage for this point's index
				// and tower rangeX. A result of 0 means the road lies outside that range.
				float towerCoverageDistance = route.spline.GetTowerCoverageDistance(point.index, point.towerModule.rangeX);
				if (towerCoverageDistance > 0.0f)
				{
					roadsCount++;
				}
			}

			return roadsCount;
		}

		public static int GetUpgradeCost(Player player, PointInfo point)
		{
			// Looks up the building info for the level above the current one, using the player's
			// race, hero, skin and color. When there is no such info, the cost is 0.
			BuildingInfo buildingInfo = player.race.GetBuildingInfo(player.heroInfo, player.skinIndex, player.info.color, point.baseModule.type, point.baseModule.level + 1);
			if (buildingInfo != null)
			{
				int cost = buildingInfo.GetBuildingCost();
				return cost;
			}

			return 0;
		}

		public static bool IsProductionPointType(PointInfo.Type pointType)
		{
			return pointType == PointInfo.Type.House ||
				pointType == PointInfo.Type.Domination ||
				pointType == PointInfo.Type.KingOfTheHill;
		}

		public static float GetPointProductionSpeed(PointInfo point)
		{
			PointInfo.Type pointType = point.baseModule.type;

			if (!IsProductionPointType(pointType))
			{
				return 0.0f;
			}

			// Example: a productionSpeedCoefficient of 1.5 and an increaseTime of 3 give 0.5.
			// Point types that do not produce return 0 before this line.
			float pointProductionSpeed = point.houseModule.values.productionSpeedCoefficient / point.baseModule.buildingInfo.parameters.increaseTime;

			return pointProductionSpeed;
		}

		public static float GetTotalProductionSpeed(Player player)
		{
			float totalProductionSpeed = 0.0f;

			List<PointInfo> points = Battle.current.gameplay.points;

			for (int i = 0; i < points.Count; i++)
			{
				PointInfo point = points[i];

				// Only points the player owns are summed. Owned points that do not produce add 0.
				if (point.GetOwner() != player)
				{
					continue;
				}

				float pointProductionSpeed = GetPointProductionSpeed(point);

				totalProductionSpeed += pointProductionSpeed;
			}

			return totalProductionSpeed;
		}

		public static int GetPointsOfSpecificTypeCount(Player player, PointInfo.Type type)
		{
			int pointsOfSameTypeCount = 0;

			List<PointInfo> points = Battle.current.gameplay.points;

			for (int i = 0; i < points.Count; i++)
			{
				PointInfo point = points[i];

				if (point.baseModule.type != type)
				{
					continue;
				}

				// A null player counts matching points of every owner.
				if (player != null && point.GetOwner() != player)
				{
					continue;
				}

				pointsOfSameTypeCount++;
			}

			return pointsOfSameTypeCount;
		}

		public static float GetMoralePointsForPlayerMoraleLevel(Player player, int moraleLevelDelta)
		{
			float levelProgress;
			// Turns current morale points into a level index and discards the progress within that
			// level. The delta then shifts the index. Example: level 2 with a delta of -1 returns
			// the point threshold for level 1.
			int levelIndex = Battle.current.morale.GetLevelIndexFromPoints(player.moralePoints, out levelProgress);
			levelIndex += moraleLevelDelta;
			float points = Battle.current.morale.GetPointsForLevel(levelIndex);
			return points;
		}

		public static float GetUnitsRowSpawnTime(Player player)
		{
			// Example: a rowsOffset of 2 and a unitsSpeed of 4 give 0.5 per row.
			float unitsRowSpawnTime = Battle.current.parameters.units.rowsOffset / player.unitsSpeed;
			return unitsRowSpawnTime;
		}

		public static bool IsAnyUpgradeInProgress(Player player)
		{
			List<PointInfo> points = Battle.current.gameplay.points;

			for (int i = 0; i < points.Count; i++)
			{
				PointInfo point = points[i];

				if (point.GetOwner() != player)
				{
					continue;
				}

				// Returns on the first owned point that is upgrading, without checking the rest.
				if (point.baseModule.values.upgrading)
				{
					return true;
				}
			}
			return false;
		}

		public static void GetKingOfTheHillPointStats(Player player, out float sumScore, out float minEnemyScore)
		{
			sumScore = 0.0f;
			// Starting from the map's kingOfTheHillFFAScore caps the minimum at that value. It
			// stays there when there are no other non-neutral players.
			minEnemyScore = Battle.current.map.preferences.kingOfTheHillFFAScore;
			for (int i = 0; i < Battle.current.players.players.Length; i++)
			{
				Player otherPlayer = Battle.current.players.players[i];
				// The sum includes every player, the given one and neutrals too. The minimum
				// counts any other non-neutral player, allies included.
				sumScore += otherPlayer.kingOfTheHillScore;
				if (!otherPlayer.info.isNeutral && otherPlayer != player)
				{
					minEnemyScore = Mathf.Min(minEnemyScore, otherPlayer.kingOfTheHillScore);
				}
			}
		}

		public static void InvokeUpgrade(PointInfo point)
		{
			Player owner = point.GetOwner();
			// Uses the same next-level lookup as GetUpgradeCost, but for the point's owner. When
			// it finds nothing, no upgrade starts.
			BuildingInfo buildingInfo = owner.race.GetBuildingInfo(owner.heroInfo, owner.skinIndex, owner.info.color, point.baseModule.type, point.baseModule.level + 1);
			if (buildingInfo != null)
			{
				point.baseModule.UpgradeTo(buildingInfo, owner, true);
			}
		}

		public static void InvokeSend(PointInfo sourcePoint, PointInfo targetPoint, int units)
		{
			// Hands the unit count straight to the source point's Go, with no check here.
			sourcePoint.Go(targetPoint, units);
		}
	}
}
