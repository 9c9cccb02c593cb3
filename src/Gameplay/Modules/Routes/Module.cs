/*
 * Builds the battle's ground routes from the map's route list, each a Route whose Spline holds its
 * geometry, and answers lookups by route index or by a pair of points. Init fills a list in map
 * order and a two-level SortedList keyed by the smaller then the larger point id, so a pair finds
 * its route in either order. OnLoadEnd then builds the index cache that GetByIndex uses. Flying
 * routes are made on request and kept in a separate list. Each Route tracks the destructible
 * objects closing it, which OnRestart re-reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows.Extensions;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.DestructibleObjects;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Database.Map;
using BRINOLIO.UI.Gameplay.Gameplay;

namespace BRINOLIO.Gameplay.Modules.Routes {
    public class Module : ModuleBase {

        public Module( Battle battle, GameplayComponent root ) : base( battle, root ) {

            this.routes.Clear( );

        }

        public override void OnLoadBegin( System.Action callback ) {

            Init( );

            base.OnLoadBegin( callback );
        }

        public override void OnLoadEnd( ) {

            // Runs after Init because the cache maps each route's index to its position in the
            // finished list.
            CreateCache( );
        }

        /// <summary>
        /// A map route with an endpoint id that resolves to no point is skipped, so a route's index
        /// is its map position and can differ from its list position. With map routes 0 to 2 and
        /// route 1 skipped, indices 0 and 2 sit at positions 0 and 1.
        /// </summary>
        public void Init( ) {

            this.routes.Clear( );

            this.sortedRoutes.Clear( );

            // The buffers are reused for every route; ToArray gives each Route its own arrays.
            var points = new List<Vector2>( );
            var offsets = new List<Spline.Offset>( );
            var map = this.battle.map;
            
            for ( int i = 0; i < map.routes.list.Count; i++ )  {

                var sourceRoute = map.routes.list[ i ];
                var point1 = this.battle.gameplay.GetPoint( sourceRoute.pointFromId );
                var point2 = this.battle.gameplay.GetPoint( sourceRoute.pointToId );

                if ( point1 == null || point2 == null )
                    continue;

                points.Clear( );
                offsets.Clear( );

                int k = 0;
                
                for ( ; k < sourceRoute.points.Count; k++ ) {

                    points.Add( sourceRoute.points[ k ].position );
                    offsets.Add( sourceRoute.points[ k ].offset );
                }

                var zoneFlags = sourceRoute.points.Select( x => x.zoneFlags ).ToArray( );
                var slowdownCoefficients = sourceRoute.points.Select( x => x.slowdownCoefficient ).ToArray( );

                var route = new Route( i, sourceRoute, this.battle.gameplay.GetPointInfo<PointInfo>( point1 ), this.battle.gameplay.GetPointInfo<PointInfo>( point2 ), points.ToArray( ), offsets.ToArray( ), zoneFlags, slowdownCoefficients, true );
                this.routes.Add( route );

                // Keying by the smaller id first makes the lookup direction-free: a route from
                // point 7 to 3 lands at [3][7]. SortedList.Add throws ArgumentException on a
                // duplicate key, so two map routes joining the same points stop Init.
                var index1 = Mathf.Min( sourceRoute.pointFromId, sourceRoute.pointToId );
                var index2 = Mathf.Max( sourceRoute.pointFromId, sourceRoute.pointToId );

                SortedList<int, Route> innerSortedRoutes;
                if ( !this.sortedRoutes.TryGetValue( index1, out innerSortedRoutes ) ) {
                    innerSortedRoutes = new SortedList<int, Route>( );
                    innerSortedRoutes.Add( index2, route );
                    this.sortedRoutes.Add( index1, innerSortedRoutes );
                } else {
                    innerSortedRoutes.Add( index2, route );
                }
            }
        }

        public List<Route> GetList( ) {

            return this.routes;
        }

        public void CreateCache( ) {

            this.routeIndexToArrayIndex = new Cache( );
            this.routeIndexToArrayIndex.Fill<Route>( this.routes, ( Route p, int i ) => p.index, ( Route p, int i ) => i );
        }

        /// <summary>
        /// Returns null for -1 and, when searching, for an unknown index. The editor searches the
        /// list linearly, as does any call made before CreateCache fills the cache.
        /// </summary>
        public Route GetByIndex( int index ) {

            if ( index == -1 )
                return null;

            if ( this.battle.HasMode( Battle.Mode.Editor ) ) {

                return this.routes.FirstOrDefault( route => route.index == index );
            }

            if ( this.routeIndexToArrayIndex.IsEmpty( ) ) {

                return this.routes.FirstOrDefault( route => route.index == index );
            }

            return this.routes[ this.routeIndexToArrayIndex.GetValue( index ) ];
        }

        public Route FindUnlocked( PointInfo from, PointInfo to, out bool direction ) {

            var route = Find( from, to, out direction );

            return route != null && !route.isLocked ? route : null;
        }

        /// <summary>
        /// direction is true when the stored route runs from 'from' to 'to'; with no route it stays
        /// true and null is returned. Example: a route stored from 7 to 3, asked for from 3 to 7,
        /// is found at [3][7] with direction false.
        /// </summary>
        public Route Find( PointInfo from, PointInfo to, out bool direction ) {
            direction = true;

            var index1 = Mathf.Min( from.index, to.index );
            var index2 = Mathf.Max( from.index, to.index );

            SortedList<int, Route> innerSortedRoutes;
            if ( !this.sortedRoutes.TryGetValue( index1, out innerSortedRoutes ) )
                return null;

            Route route;
            if ( !innerSortedRoutes.TryGetValue( index2, out route ) )
                return null;

            direction = route.fromPoint.index == from.index;

            return route;
        }

        /// <summary>
        /// A cached route matched the other way round gives direction false. On a miss, a new route
        /// from 'from' to 'to' is built, cached unless null, and returned with direction true.
        /// </summary>
        public Route FindFlyingRoute( PointInfo from, PointInfo to, out bool direction ) {

            direction = true;

            for ( int i = 0; i < this.flyRoutes.Count; i++ ) {

                var route = this.flyRoutes[ i ];

                if ( route.fromPointId == from.index && route.toPointId == to.index ) {
                    return route;
                } else {

                    if ( route.toPointId == from.index && route.fromPointId == to.index ) {
                        direction = false;
                        return route;
                    }
                }

            }

            var route2 = CreateFlyingRoute( from, to );

            if ( route2 != null )
                this.flyRoutes.Add( route2 );

            return route2;
        }

        /// <summary>
        /// Returns null for identical or null points. Zone flags are default values and slowdown
        /// coefficients are zero, which InitZoneNodes leaves unscaled. The index is the flyRoutes
        /// count, i.e. the route's position there, unrelated to ground route indices.
        /// </summary>
        private Route CreateFlyingRoute( PointInfo from, PointInfo to ) {

            if ( from == to || from == null || to == null )
                return null;

            var sourceRoute = MapRoutesModule.CreateRouteInfo( from.position, to.position, true, true );
            sourceRoute.pointFromId = from.index;
            sourceRoute.pointToId = to.index;

            var points = sourceRoute.points.Select( x => x.position ).ToArray( );
            var offsets = sourceRoute.points.Select( x => x.offset ).ToArray( );
            var zoneFlags = new ZoneType[ points.Length ];
            var slowdownCoefficients = new float[ points.Length ];

            var route = new Route( this.flyRoutes.Count, sourceRoute, from, to, points, offsets, zoneFlags, slowdownCoefficients, true, true );

            return route;
        }

        public override void OnRestart( ) {
            base.OnRestart( );
            // Only ground routes are re-checked; flying routes keep the lockers found when they
            // were built, less any taken off by RemoveLocker.
            for ( int i = 0; i < this.routes.Count; i++ )
                this.routes[ i ].CheckLockers( );
        }

        /// <summary>
        /// The outer key is the smaller endpoint id and the inner key the larger.
        /// </summary>
        private readonly SortedList<int, SortedList<int, Route>> sortedRoutes = new SortedList<int, SortedList<int, Route>>( );

        [NonSerialized]
        private readonly List<Route> routes = new List<Route>( );
        private readonly List<Route> flyRoutes = new List<Route>( );

        [NonSerialized]
        private Cache routeIndexToArrayIndex = new UnityEngine.UI.Windows.Extensions.Cache( );

        [Serializable]
        public class Route {

            public int index;

            public Route( int index, MapRoutesModule.SplineRouteInfo routeInfo, PointInfo from, PointInfo to, Vector2[] points, Spline.Offset[] offsets, ZoneType[] zoneFlags, float[] slowdownCoefficients, bool directionForward, bool isFlying = false) {

                this.index = index;
                this.routeInfo = routeInfo;

                this.direction = directionForward;
                this.fromPoint = from;
                this.toPoint = to;
                // Set before the Spline is built, since its lane offsets read isFlying to pick the
                // flying or ground column padding.
                this.isFlying = isFlying;
                this.spline = new Spline( this, index, points, offsets, zoneFlags, slowdownCoefficients );
                this.spline.towerCoverages = routeInfo.GetTowersCoverage( );
                this.CheckLockers( );
            }

            /// <summary>
            /// Endpoints are kept as point ids, -1 for none; fromPoint and toPoint resolve them
            /// through Battle.current on each read.
            /// </summary>
            public int fromPointId = -1;
            public int toPointId = -1;

            public PointInfo fromPoint {
                get {
                    return Battle.current.gameplay.GetPointInfo( this.fromPointId );
                }
                set {
                    if ( value == null ) {
                        this.fromPointId = -1;
                        return;
                    }
                    this.fromPointId = value.index;
                }
            }

            public PointInfo toPoint {
                get {
                    return Battle.current.gameplay.GetPointInfo( toPointId );
                }
                set {
                    if ( value == null ) {
                        toPointId = -1;
                        return;
                    }
                    toPointId = value.index;
                }
            }

            private List<int> lockers = new List<int>( );

            public bool isLocked {
                get {
                    return this.lockers.Count > 0;
                }
            }

            /// <summary>
            /// An object locks the route while its hp is above zero or its destroy timer runs, and
            /// its closedRoutes names this route's point ids in either order. The list is replaced,
            /// so an id dropped by RemoveLocker comes back if the object still qualifies.
            /// </summary>
            public void CheckLockers( ) {

                var objects = Battle.current.gameplay.destructibleObjects;
                this.lockers = objects.Where( x => ( ( x.hp > 0f || x.destroyTimer > 0f ) && x.info.closedRoutes.Any( y => ( ( this.fromPointId == y.fromId && this.toPointId == y.toId ) || ( this.fromPointId == y.toId && this.toPointId == y.fromId ) ) ) == true ) ).Select( x => x.index ).ToList( );
            }

            public void RemoveLocker( int destructibleObjectId ) {

                this.lockers.Remove( destructibleObjectId );
            }

            public float GetLength( ) {

                return this.spline.length;
            }

            public float GetAILength( ) {

                // Length of the straight control polyline, with slowed segments scaled by their
                // coefficient.
                return this.spline.aiLength;
            }

            [NonSerialized, HideInInspector]
            public Spline spline;
            public bool direction;

            public MapRoutesModule.SplineRouteInfo routeInfo;
            [NonSerialized]
            public bool isFlying;

            /// <summary>
            /// With direction false the route is walked from toPoint to fromPoint; GetTo mirrors
            /// this.
            /// </summary>
            public PointInfo GetFrom( bool direction ) {

                return direction == false ? this.toPoint : this.fromPoint;
            }

            public PointInfo GetTo( bool direction ) {

                return direction == true ? this.toPoint : this.fromPoint;
            }

            public PointInfo GetFrom( ) {

                return this.direction == false ? this.toPoint : this.fromPoint;
            }

            public PointInfo GetTo( ) {

                return this.direction == true ? this.toPoint : this.fromPoint;
            }

        }

    }

}
