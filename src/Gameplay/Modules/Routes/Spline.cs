/*
 * Turns a route's control points into parallel lanes (eight when built for a route), each a curve
 * built by NewCatmullRom through the points pushed sideways from the control polyline. It maps a
 * distance or progress on a lane to a position, fade alpha, one of eight facing sectors and the
 * zone attributes there. SetPoints fills the lane points and the per-point zone data, and
 * Recalculate must follow to rebuild each lane's nodes. Zone data is looked up by distance along
 * the straight control polyline, which also yields aiLength. For each tower index, covered
 * distance is kept at 21 range steps of 50 and blended between them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using BRINOLIO.Database;
using BRINOLIO.Database.Map;
using BRINOLIO.Gameplay.Modules.Routes;

namespace BRINOLIO.Gameplay.Modules.Routes {

    public class Spline {

        /// <summary>
        /// Passed to BRINOLIO.Interpolate.NewCatmullRom when a lane's nodes are built.
        /// </summary>
        private const int BETWEEN_NODE_COUNT = 10;

        public int id = 0;
        public bool isDone = false;

        [NonSerialized, HideInInspector]
        private Module.Route route;

        public static readonly float towerCoverageSplineSampleApproximateLength = 10f;
        /// <summary>
        /// Coverage tables have towerCoverageRangesCount + 1 slots, one per multiple of
        /// towerCoverageRangeStep from 0 to 1000.
        /// </summary>
        public static readonly int towerCoverageRangesCount = 20;
        public static readonly float towerCoverageRangeStep = 50f;
        public Dictionary<int, float[]> towerCoverages = new Dictionary<int, float[]>( );

        public float length;
        public float aiLength;

        public Vector2[] points;
        public Offset[] offsets;

        private List<Vector2> nodes;
        /// <summary>
        /// Cumulative distance along the straight control polyline at each control point, starting
        /// from 0.
        /// </summary>
        private float[] nodesLength;
        private List<Vector2>.Enumerator enumerator;

        public ZoneType[] zoneFlags;
        public float[] slowdownCoefficients;

        public SubSpline[] subSplines = new SubSpline[ 8 ];

        /// <summary>
        /// Lanes made here have no route, so interpolation skips alpha and facing, and GetOffset
        /// uses a padding of 30.
        /// </summary>
        public Spline( int subSplinesCount ) {
            this.subSplines = new SubSpline[ subSplinesCount ];
            for ( int i = 0; i < this.subSplines.Length; i++ )
                this.subSplines[ i ] = new SubSpline( );
        }

        /// <summary>
        /// The lanes must exist before SetPoints writes their points, and the route must be stored
        /// before GetOffset reads its isFlying. Recalculate then builds the nodes.
        /// </summary>
        public Spline( Module.Route route, int id, Vector2 [ ] points, Offset [ ] offsets, ZoneType [ ] zoneFlags, float [ ] slowdownCoefficients ) {

            this.id = id;
            this.route = route;
            this.subSplines = new SubSpline[ 8 ];
            for ( int i = 0; i < this.subSplines.Length; i++ )
                this.subSplines[ i ] = new SubSpline( route );

            this.SetPoints( points, offsets, zoneFlags, slowdownCoefficients );
            this.Recalculate( );
        }

        /// <summary>
        /// Needs at least one point. A segment is slowed only when both of its ends carry SlowDown,
        /// and then by the larger of their coefficients; a coefficient of zero or less leaves it
        /// unscaled.
        /// </summary>
        private void InitZoneNodes( ) {

            this.nodesLength = new float[ this.points.Length ];
            this.nodesLength[ 0 ] = 0;
            this.aiLength = 0f;

            for ( int i = 1; i < this.points.Length; i++ ) {

                var distance = Vector2.Distance( this.points[ i ], this.points[ i - 1 ] );
                this.nodesLength[ i ] = this.nodesLength[ i - 1 ] + distance;

                if ( this.zoneFlags != null && this.zoneFlags.Length <= this.points.Length ) {
                    var currentZone = this.zoneFlags[ i - 1 ];
                    currentZone &= this.zoneFlags[ i ];
                    if ( ( currentZone & ZoneType.SlowDown ) == ZoneType.SlowDown ) {

                        var slowdown = Mathf.Max( this.slowdownCoefficients[ i - 1 ], this.slowdownCoefficients[ i ] );
                        if ( slowdown > 0 )
                            distance *= slowdown;
                    }

                }

                // aiLength sums the segment lengths, each scaled by its slowdown, e.g. a 100 long
                // segment with coefficient 1.5 adds 150. It is reset before the loop, so a second
                // SetPoints starts from zero.
                this.aiLength += distance;
            }
        }

        /// <summary>
        /// Defaults to None and 1 when there is no zone data or the distance falls outside the
        /// polyline. Example: nodesLength 0, 100, 250 and distance 120 pick segment 1, giving
        /// zoneFlags[1] &amp; zoneFlags[2] and the larger of coefficients 1 and 2. A distance
        /// exactly on a point belongs to the earlier segment.
        /// </summary>
        public void GetZoneAttributes( float distance, out ZoneType zoneType, out float slowdownCoefficient ) {

            zoneType = ZoneType.None;
            slowdownCoefficient = 1f;
            if ( this.zoneFlags == null || this.zoneFlags.Length == 0 )
                return;

            if ( this.slowdownCoefficients == null || this.slowdownCoefficients.Length == 0 )
                return;

            for ( int i = 0; i < this.nodesLength.Length - 1; i++ ) {

                if ( this.nodesLength[ i ] <= distance && this.nodesLength[ i + 1 ] >= distance ) {
                    zoneType = this.zoneFlags[ i ];
                    zoneType &= this.zoneFlags[ i + 1 ];
                    slowdownCoefficient = Mathf.Max( this.slowdownCoefficients[ i ], this.slowdownCoefficients[ i + 1 ] );
                    return;
                }
            }
        }
        
        /// <summary>
        /// With no offsets, every lane copies the control points, and the zone data becomes arrays
        /// of default values.
        /// </summary>
        public void SetPoints( Vector2[] points ) {

            this.SetPoints( points, null, null, null );
        }

        public void SetPoints( Vector2[ ] points, Offset[ ] offsets, ZoneType[ ] zoneFlags, float[ ] slowdownCoefficients ) {

            // Lane nodes are not rebuilt here; Recalculate must follow, because lanes that already
            // have nodes keep the old curve.
            var len = points.Length;

            this.points = points;
            this.zoneFlags = zoneFlags ?? new ZoneType[ points.Length ];
            this.slowdownCoefficients = slowdownCoefficients ?? new float[ points.Length ];

            // The stored offsets are replaced with deep copies only when their count differs from
            // the point count. Otherwise they stay as they were, while the lanes still use the
            // offsets passed in. The copy needs at least one passed offset per point.
            if ( offsets != null ) {

                if ( this.offsets == null )
                    this.offsets = new Offset[ 0 ];

                if ( this.points.Length != this.offsets.Length ) {
                    Array.Resize( ref this.offsets, this.points.Length );
                    for ( int i = 0; i < this.offsets.Length; i++ )
                        this.offsets[ i ] = new Offset( offsets[ i ] );
                }
            }

            for ( int i = 0; i < this.subSplines.Length; i++ ) {

                var spline = this.subSplines[ i ];
                spline.points = new Vector2[ len ];

                for ( int j = 0; j < len; j++ ) {
                    spline.points[ j ] = points[ j ];

                    // The end points get no offset, so all lanes meet at both ends of the route.
                    if ( offsets != null && j > 0 && j < len - 1 ) {

                        Vector2 offset;
                        this.GetOffset( out offset, points[ j ], points[ j - 1 ], points[ j + 1 ], offsets[ j ].GetOffset( i ), i );

                        spline.points[ j ] += offset;
                    }
                }
            }

            this.InitZoneNodes( );
        }

        public void Recalculate( ) {

            for ( int i = 0; i < this.subSplines.Length; i++ ) {

                this.subSplines[ i ].Recalculate( );
            }

            // length comes from lane 0 only.
            this.length = this.subSplines[ 0 ].length;
        }

        /// <summary>
        /// Padding is 30 without a route or battle, otherwise the flying or ground column padding.
        /// The two rotations face along the incoming and outgoing segments with Vector3.back as up.
        /// Halfway between them, Vector2.right becomes a vector of length padding, perpendicular to
        /// the averaged direction in the XY plane.
        /// </summary>
        public void GetOffset( out Vector2 offset, Vector2 currentNode, Vector2 prevNode, Vector2 nextNode, float offsetValue, int splineIndex ) {

            var battleParameters = Battle.current == null ? null : Battle.current.parameters.units;

            float padding = this.route == null || battleParameters == null ? 30f : this.route.isFlying ? battleParameters.flyColumnsPadding : battleParameters.columnsPadding;

            var coeff = 1;

            var dirA = Quaternion.LookRotation( currentNode - prevNode, Vector3.back );
            var dirB = Quaternion.LookRotation( nextNode - currentNode, Vector3.back );

            Vector3 dir = Quaternion.Lerp( dirA, dirB, 0.5f ) * Vector2.right * padding;
            var vdir = new Vector2( dir.x, dir.y );

            float multipler = 0f;
            // Lanes pair up: 0 and 1 at 0.5 padding, 2 and 3 at 1.5, 4 and 5 at 2.5, 6 and 7 at
            // 3.5. With padding 30, lane 3 sits 45 units out.
            if ( splineIndex > 1 ) {

                if ( splineIndex % 2 == 0 ) {

                    multipler = 0.5f + ( ( float )splineIndex * 0.5f );
                } else {
                    multipler = ( ( float )splineIndex * 0.5f );
                }
            } else {
                multipler = 0.5f;
            }

            // The lane's offset value extends along the same unit direction, then even lanes flip
            // to the other side. With zero offset values, lane 2 sits 45 units opposite lane 3.
            offset = vdir * multipler * coeff + vdir.normalized * offsetValue;

            if ( splineIndex % 2 == 0 )
                offset = -offset;
        }

        /// <summary>
        /// The shorter overloads discard the outputs they hide and forward to the full overload.
        /// </summary>
        public Vector2 InterpolateByDistance( float currentDistance, float progress, int splineIndex, bool direction, bool fast = false ) {

            float alpha;
            int orientation;
            ZoneType zoneType;
            float temp;
            return this.InterpolateByDistance( currentDistance, progress, splineIndex, direction, out alpha, out orientation, out zoneType, out temp, fast );
        }

        public Vector2 InterpolateByDistance( float currentDistance, float progress, int splineIndex, bool direction, out ZoneType zoneType, out float slowdown, bool fast = false ) {

            float alpha;
            int orientation;
            return this.InterpolateByDistance( currentDistance, progress, splineIndex, direction, out alpha, out orientation, out zoneType, out slowdown, fast );
        }

        public Vector2 InterpolateByDistance( float currentDistance, float progress, int splineIndex, bool direction, out float alpha, out ZoneType zoneType, out float slowdown, bool fast ) {

            int orientation;
            return this.InterpolateByDistance( currentDistance, progress, splineIndex, direction, out alpha, out orientation, out zoneType, out slowdown, fast );
        }

        /// <summary>
        /// Against the direction, progress counts from the lane's end: distance 30 on a lane of
        /// length 120 gives 0.25 forward and 0.75 backward.
        /// </summary>
        public float GetProgress( int splineIndex, float currentDistance, bool direction ) {

            return this.subSplines[ splineIndex ].GetProgress( currentDistance, direction );
        }

        /// <summary>
        /// With fast, progress is read with direction fixed to true, so it must already be oriented
        /// as GetProgress returns it, and direction only steers the facing. Otherwise
        /// currentDistance is used, and direction both reverses it and steers the facing.
        /// </summary>
        public Vector2 InterpolateByDistance( float currentDistance, float progress, int splineIndex, bool direction, out float alpha, out int orientation, out ZoneType zoneType, out float slowdown, bool fast = false ) {

            if ( fast ) {

                return this.subSplines[ splineIndex ].Interpolate( progress, true, direction, out alpha, out orientation, out zoneType, out slowdown, this );
            }

            return this.subSplines[ splineIndex ].InterpolateByDistance( currentDistance, direction, direction, out alpha, out orientation, out zoneType, out slowdown, this );
        }

        public void ResetTowerCoverageDistance( ) {

            this.towerCoverages = new Dictionary<int, float[]>( );
        }

        /// <summary>
        /// rangeIndex 0 to towerCoverageRangesCount inclusive is accepted and others are ignored. A
        /// tower's table starts all zero on its first write, and later writes overwrite a slot.
        /// </summary>
        public void AddTowerCoverageDistance( int index, int rangeIndex, float coveredDistance ) {

            if ( rangeIndex < 0 ||  rangeIndex > towerCoverageRangesCount )
                return;

            float[] _ranges;
            if ( !this.towerCoverages.TryGetValue( index, out _ranges ) ) {

                _ranges = new float[ towerCoverageRangesCount + 1 ];
                this.towerCoverages[ index ] = _ranges;
            }

            _ranges[ rangeIndex ] = coveredDistance;
        }

        /// <summary>
        /// Returns 0 for an unknown tower. Ranges at or below 0, or at or above 1000, clamp to the
        /// end slots; between them, neighbouring slots blend. Range 125 gives left 2 and alpha 0.5,
        /// halfway between slots 2 and 3. Since range stays below 1000 here, left + 1 is at most
        /// 20.
        /// </summary>
        public float GetTowerCoverageDistance( int index, float range ) {

            float[] _ranges;
            if ( !this.towerCoverages.TryGetValue( index, out _ranges ) )
                return 0;

            if ( range <= 0 )
                return _ranges[ 0 ];

            if ( range >= towerCoverageRangesCount * towerCoverageRangeStep )
                return _ranges[ towerCoverageRangesCount ];

            int left = Mathf.FloorToInt( range / towerCoverageRangeStep );
            float alpha = ( range - left * towerCoverageRangeStep ) / towerCoverageRangeStep;

            float left2 = Mathf.Lerp( _ranges[ left ], _ranges[ left + 1 ], alpha );

            return left2;
        }

        public class SubSpline {

            [NonSerialized, HideInInspector]
            private Module.Route route;

            public float length;
            public float aiLength;
            public Vector2[] points;
            public float[] segmentsLength;

            private List<Vector2> nodes;
            /// <summary>
            /// Length of each gap between consecutive nodes, not cumulative as in
            /// Spline.nodesLength.
            /// </summary>
            private float[] nodesLength;
            private List<Vector2>.Enumerator enumerator;

            public SubSpline( ) {
            }

            public SubSpline( Module.Route route ) {
                this.route = route;
            }

            /// <summary>
            /// With one point or none, no curve is built and the old nodes remain.
            /// </summary>
            public void SetPoints( Vector2[] points ) {

                this.points = points;
                if ( this.points.Length <= 1 )
                    return;

                this.Recalculate( );
            }

            public void Recalculate( ) {

                this.nodes = BRINOLIO.Interpolate.NewCatmullRom( this.points, out segmentsLength, Spline.BETWEEN_NODE_COUNT, false );

                this.length = 0f;

                this.nodesLength = new float[ this.nodes.Count - 1 ];

                for ( int i = 1; i < this.nodes.Count; i++ ) {

                    this.length += this.nodesLength[ i - 1 ] = Vector3.Distance( this.nodes[ i ], this.nodes[ i - 1 ] );
                }

            }

            public float GetProgress( float currentDistance, bool direction ) {

                if ( !direction ) {

                    currentDistance = this.length - currentDistance;
                }

                return currentDistance / this.length;
            }

            public Vector2 Interpolate( float progress, bool direction, bool orientationDirection, out float alpha, out int orientation, out ZoneType zoneType, out float slowdown, Spline parentSpline ) {

                return this.InterpolateByDistance( progress * this.length, direction, orientationDirection, out alpha, out orientation, out zoneType, out slowdown, parentSpline );
            }

            /// <summary>
            /// Nodes are built on first use if Recalculate never ran. The walk adds gap lengths
            /// until the total reaches the distance, then blends inside that gap. A negative
            /// distance matches the first gap, and Vector2.Lerp's clamp returns the first node.
            /// Zone data is read only when a gap matches, using the flipped distance.
            /// </summary>
            public Vector2 InterpolateByDistance( float currentDistance, bool direction, bool orientationDirection, out float alpha, out int orientation, out ZoneType zoneType, out float slowdown, Spline parentSpline ) {
                zoneType = ZoneType.None;
                slowdown = 1f;
                if ( this.nodes == null )
                    this.Recalculate( );

                // For example, distance 30 on a lane of length 200 becomes 170.
                if ( !direction ) {

                    currentDistance = this.length - currentDistance;
                }

                float curLen = 0;
                float prevLen = 0;
                Vector2 interpolatedPos = Vector2.zero;

                alpha = 1f;
                orientation = 0;

                Vector2 lastNodePos = Vector2.zero;

                int k = 0;
                Vector2 prevNode = this.nodes[ 0 ];
                for ( int i = 1; i < this.nodes.Count; i++ ) {

                    lastNodePos = this.nodes[ i ];

                    curLen += this.nodesLength[ k ];

                    if ( curLen >= currentDistance ) {

                        // Значение длинны между нодами.
                        var helper = curLen - prevLen;
                        var helper1 = currentDistance - prevLen;

                        // Значение прогресса между нодами.
                        float alpha1 = helper1 / helper;

                        // Блендим на основе данных.
                        interpolatedPos = Vector2.Lerp( prevNode, lastNodePos, alpha1 );

                        if ( parentSpline != null && parentSpline.zoneFlags != null ) {
                            parentSpline.GetZoneAttributes( currentDistance, out zoneType, out slowdown );
                        }

                        break;
                    }

                    prevLen = curLen;
                    prevNode = lastNodePos;

                    k++;
                }

                // Without a route, alpha stays 1 and orientation 0.
                if ( this.route != null ) {
                    // Расчет прозрачности юнитов при входе/выходе
                    this.GetAlpha( out alpha, currentDistance );
                    // With orientationDirection false, the facing points from the later node back
                    // to the earlier one.
                    this.GetOrientation( out orientation, orientationDirection == false ? lastNodePos : prevNode, orientationDirection == true ? lastNodePos : prevNode );
                }

                return interpolatedPos;
            }

            /// <summary>
            /// Fades linearly over alphaFadeThreshold at each end, which is 20 without a route or
            /// battle. With threshold 20 on length 300, distance 5 gives 0.25, 290 gives 0.5, and
            /// 20 to 280 give 1.
            /// </summary>
            public void GetAlpha( out float alpha, float currentDistance ) {

                var alphaFadeThreshold = this.route == null || Battle.current == null ? 20 : Battle.current.parameters.units.alphaFadeThreshold;
                alpha = 1f;
                if ( currentDistance <= alphaFadeThreshold ) {
                    alpha = currentDistance / alphaFadeThreshold;
                } else if ( this.length - currentDistance <= alphaFadeThreshold ) {
                    alpha = ( this.length - currentDistance ) / alphaFadeThreshold;
                }
            }

            /// <summary>
            /// The bearing from 'from' to 'to', counter-clockwise from +x, falls into eight 45°
            /// sectors centred on multiples of 45°: 0° gives 2, 90° gives 0, 180° gives 6 and 270°
            /// gives 4. Each 45° turned counter-clockwise lowers the value by one, wrapping from 0
            /// to 7. Equal points give bearing 0 and orientation 2.
            /// </summary>
            public void GetOrientation( out int orientation, Vector2 from, Vector2 to ) {

                orientation = 0;

                var dir = to - from;

                var nm = dir.normalized;
                float bearing = Mathf.Atan2( nm.y, nm.x ) * Mathf.Rad2Deg;

                if ( bearing < 0f )
                    bearing = 360f + bearing;

                if ( bearing > 337.5f || bearing <= 22.5f ) {
                    orientation = 2;
                } else if ( bearing > 22.5f && bearing <= 67.5f ) {
                    orientation = 1;
                } else if ( bearing > 67.5f && bearing <= 112.5f ) {
                    orientation = 0;
                } else if ( bearing > 112.5f && bearing <= 157.5f ) {
                    orientation = 7;
                } else if ( bearing > 157.5f && bearing <= 202.5f ) {
                    orientation = 6;
                } else if ( bearing > 202.5f && bearing <= 247.5f ) {
                    orientation = 5;
                } else if ( bearing > 247.5f && bearing <= 292.5f ) {
                    orientation = 4;
                } else if ( bearing > 292.5f && bearing <= 337.5f ) {
                    orientation = 3;
                }
            }

        }

        [Serializable]
        public class Offset {

            public bool isAutoGenerated;

            /// <summary>
            /// One sideways offset per lane, read by lane index; there are eight by default.
            /// </summary>
            public float[] offsets = new float[ 8 ];
            public Offset( ) {

            }

            /// <summary>
            /// A source without an array is first given eight zeros of its own; the values are then
            /// copied into a new array.
            /// </summary>
            public Offset( Offset other ) {

                if ( other.offsets == null ) {
                    other.offsets = new float[ 8 ];
                }
                this.offsets = new float[ other.offsets.Length ];

                for ( int i = 0; i < other.offsets.Length; i++ ) {

                    this.offsets[ i ] = other.offsets[ i ];
                }

                this.isAutoGenerated = other.isAutoGenerated;
            }

            public float GetOffset( int splineIndex ) {

                return this.offsets[ splineIndex ];
            }

            /// <summary>
            /// Swaps each even/odd pair, so a, b, c, d becomes b, a, d, c. Paired lanes share a
            /// distance in GetOffset on opposite sides, so each value moves to the mirror lane. The
            /// result has eight entries.
            /// </summary>
            public void Reverse( ) {

                float[] newOffset = new float[ 8 ];

                this.offsets.CopyTo( newOffset, 0 );

                // even indexes:
                float temp;
                for ( int i = 0; i < this.offsets.Length; i += 2 ) {
                    temp = this.offsets[ i ];
                    newOffset[ i + 1 ] = temp;
                }

                for ( int i = 1; i < this.offsets.Length; i += 2 ) {

                    temp = this.offsets[ i ];
                    newOffset[ i - 1 ] = temp;
                }

                this.offsets = newOffset;
            }

        }

    }
}
