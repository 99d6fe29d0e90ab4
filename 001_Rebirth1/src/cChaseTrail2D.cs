/*
 * Draws a fading 2D ribbon that follows the Refer transform. Setup waits until Refer is set.
 * Start2 then builds a child marker under Refer and a separate mesh object, which is parented to
 * GuiRoot when one is given. At a throttled rate, Update appends the marker's position to _points
 * and fills _smoothedPoints with Catmull-Rom samples over the newest points. It then drops points
 * older than _lifeTime and rebuilds the mesh from the smoothed list, with two vertices per point
 * colored and sized by age. Disabling the component destroys the mesh object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Sys;

public class cChaseTrail2D : MonoBehaviour
{
    //--------------------------------------------------------
    // Serialized variables
    //--------------------------------------------------------

    [SerializeField]private float _emitTime;	//生成時間（秒）

    [SerializeField] private Material _material;

    /// <summary>
    /// Keyframes spread evenly over a point's age, index 0 at birth and the last at _lifeTime.
    /// Empty colors leave white fading to clear; empty sizes add nothing to the width.
    /// </summary>
    [SerializeField] private Color[] _colors;
    [SerializeField] private float[]  _sizes;

    /// <summary>
    /// Distance added on each side of the ribbon's centre line, before half of the age-based size.
    /// </summary>
    [SerializeField] private float    _width;

    //--------------------------------------------------------
    // Variables
    //--------------------------------------------------------

    [System.Serializable]
    public class Point
    {
        public float timeCreated;            // The time when the point was created
        public Vector3 basePosition;        // The position of the transform that the script is attached to
    }

    /// <summary>
    /// Squared forms of the distance limits, computed in Start2 so Update can compare them with
    /// sqrMagnitude.
    /// </summary>
    private float _minVertexDistanceSqr;
    private float _maxVertexDistanceSqr;

    /// <summary>
    /// Cleared by the _emitTime countdown; while false no new points are added and existing ones
    /// age out.
    /// </summary>
    [SerializeField]private bool _emit = true;
    /// <summary>
    /// When false, Update returns right after setup, so the trail stops changing and its mesh stays
    /// as last built.
    /// </summary>
    private bool _use = true;

    public bool Emit {
        set {
            _emit = value;
        }
    }
    public bool Use {
        set {
            _use = value;
        }
    }
    /// <summary>
    /// With _autoDestruct, the whole GameObject is destroyed once emission has stopped and every
    /// point has expired.
    /// </summary>
    [SerializeField] private bool   _autoDestruct;
    /// <summary>
    /// Seconds a point lives; also the divisor that maps a point's age to the 0..1 range used for
    /// color and size.
    /// </summary>
    [SerializeField] private float  _lifeTime = 1f;

    /// <summary>
    /// A new point is considered only after the target moves more than this distance from the last
    /// recorded position.
    /// </summary>
    [SerializeField] private float _minVertexDistance = 0.1f;
    [SerializeField] private float _maxVertexDistance = 10f;
    [SerializeField] private float _maxAngle = 3f;

    /*************************************************
     * (追加された変数)
     * */
    public eLayout TRAIL_LAYOUT = eLayout.CENTER;
    /// <summary>
    /// Transform being followed; while null, setup is postponed and no points are emitted.
    /// </summary>
    [SerializeField] private Transform _refer;
    public Transform Refer
    {
        set { _refer = value; }
    }
    /// <summary>
    /// Optional parent for the trail object; when set, the trail goes into that hierarchy on the
    /// GUI3D layer.
    /// </summary>
    private Transform _guiRoot;
    public Transform GuiRoot
    {
        set { _guiRoot = value; }
    }

    [SerializeField] public int subdivisions = 4; // 増やすほどなめらかになる（＆重くなる）
    /// <summary>
    /// How many of the newest raw points feed each spline pass; Start2 raises it to at least 4.
    /// </summary>
    public int BASE_POINT = 4;
    /// <summary>
    /// Minimum interval between point updates, in 60 Hz frames: 2 gives 2/60 s, about 30 updates
    /// per second.
    /// </summary>
    public float DELTA_FRAME = 2f;

    private GameObject _trailObject;
    private Mesh _trailMesh;
    private Vector3 _lastPosition;		// 最後のポジション

    // 補間ポイント
    //簡単に追跡できるように、すべてのポイントの時間差は一定です。
    //タイムクリエイトのこの補間用に簡単に計算できない。
    private List<Point> _points = new List<Point>();
    /// <summary>
    /// The list the mesh is built from; each spline pass rewrites its tail so it stays aligned with
    /// the end of _points.
    /// </summary>
    private List<Point> _smoothedPoints = new List<Point>();
    private float m_CurrentTime = 0f;
    /// <summary>
    /// Child of _refer at its origin; point positions are read from it.
    /// </summary>
    private GameObject m_BaseObj = null;
    
    /// <summary>
    /// Only clears _trailObject. The real setup happens in Start2, which Update calls once Refer is
    /// assigned, so Refer may be set after this component starts.
    /// </summary>
    void Start() {
        //１フレーム遅く
        _trailObject = null;
    }
    void Start2()
    {
        // 燃料タンク用オブジェクトの追加
        m_BaseObj = new GameObject("base");
        // With zero local offset and no rotation, the marker shares _refer's world position every
        // frame.
        m_BaseObj.transform.parent = _refer;
        m_BaseObj.transform.localPosition = Vector3.zero;
        m_BaseObj.transform.localRotation = Quaternion.identity;

        // gameObjectのポジション
        _lastPosition = GetPosition(_refer.transform.position);

        // 軌跡パーティクルモデルの作成
        _trailObject = new GameObject("Trail");
        if (_guiRoot != null)
        {
            // 軌跡のオブジェクトのトランスフォーム情報の設定
            _trailObject.transform.parent = _guiRoot;
            // Pushed back 120 units along local z under the GUI root.
            _trailObject.transform.localPosition = new Vector3(0, 0, -120);
            _trailObject.transform.localRotation = Quaternion.identity;
            _trailObject.transform.localScale = Vector3.one;
            _trailObject.layer = eLayer.GUI3D;
        }
        else 
        {
            // 軌跡のオブジェクトのトランスフォーム情報の設定
            _trailObject.transform.parent = null;
            // Without a GUI root the trail sits at the world origin, so vertices built from world
            // positions land where they were sampled.
            _trailObject.transform.position = Vector3.zero;
            _trailObject.transform.rotation = Quaternion.identity;
            _trailObject.transform.localScale = Vector3.one;
        }
        _trailObject.AddComponent(typeof(MeshFilter));
        _trailObject.AddComponent(typeof(MeshRenderer));
        _trailObject.renderer.material = _material;

        _trailMesh = new Mesh();
        _trailMesh.name = name + "TrailMesh";
        _trailObject.GetComponent<MeshFilter>().mesh = _trailMesh;

        _minVertexDistanceSqr = _minVertexDistance * _minVertexDistance;
        _maxVertexDistanceSqr = _maxVertexDistance * _maxVertexDistance;
        // Primes the throttle so the first sample waits one full interval.
        m_CurrentTime = DELTA_FRAME / 60f;
        if (BASE_POINT < 4) BASE_POINT = 4;
    }
    /// <summary>
    /// Unity reports destroyed objects as null, so after re-enabling, the next Update runs Start2
    /// again.
    /// </summary>
    void OnDisable() {
        DestroyTrailObject();
    }
    //主人公切り替え時の対応
    Vector3 GetPosition(Vector3 pos) {
        // Every sampled position passes through here and comes back unchanged, so a remapping
        // placed here reaches both _lastPosition and the point positions.
        return pos;
    }

    void Update() {
        if (_trailObject == null)
        {
            if (_refer == null) return;
            Start2();
            return;
        }
        if (!_use) return;

        // Example: _emitTime 0.5 drops below zero after about half a second and turns emitting
        // off. An exact 0 is forced to -1 so it is not read as the unlimited case. Once the value
        // is negative, setting Emit true again is undone on the next Update.
        if (_emit && _emitTime != 0) {
            _emitTime -= Time.deltaTime;
            if (_emitTime == 0)
            {
                _emitTime = -1;
            }
            if (_emitTime < 0)
            {
                _emit = false;
            }
        }

        if (_refer != null)
        {
            // The interval is added back rather than reset, so a long frame leaves the timer
            // negative and the next frame updates too, keeping the average rate. Without a _refer
            // there is no throttling.
            m_CurrentTime -= Time.deltaTime;
            if (m_CurrentTime > 0f)
            {
                //時間を止める　必要なくなMath//.
                return;
            }
            m_CurrentTime += DELTA_FRAME / 60f;
        }

        

        //発射中でなく エフェクトが切れたら今すぐ削除
        if (!_emit && _points.Count == 0 && _autoDestruct) {
            DestroyTrailObject();
            Destroy(gameObject);
            return;
        }

        // Without a referent the position stays at the last recorded one, so lastSegmentSqr is
        // zero.
        Vector3 position = _refer != null ? GetPosition(_refer.transform.position) : _lastPosition;

        float lastSegmentSqr = (_lastPosition - position).sqrMagnitude;
        // Points are only added or moved while emitting with a referent; otherwise existing points
        // just expire.
        if (_emit && _refer != null) {

            //２点の表示角度の誤差が大きい時　ここを通る
            if (lastSegmentSqr > _minVertexDistanceSqr) {
                bool newSection = false;
                //ほぼ直線の時は左右に振れないように。
                if (_points.Count < 4) {
                    newSection = true;
                } else {
                    Vector3 lastSectionDirection = _points[_points.Count - 2].basePosition - _points[_points.Count - 3].basePosition;
                    Vector3 currentDirection = _points[_points.Count - 1].basePosition - _points[_points.Count - 2].basePosition;

                    if (Vector3.Angle(lastSectionDirection, currentDirection) > _maxAngle ||
                         lastSegmentSqr > _maxVertexDistanceSqr) {
                        newSection = true;
                    }
                    if (_refer != null) {
                        newSection = true;
                    }
                }

                //新しい点に
                if (newSection) {
                    Point p = new Point();
                    // Taken from the marker child, while _lastPosition records _refer's position;
                    // both are the same world point.
                    p.basePosition = GetPosition(m_BaseObj.transform.position);
                    p.timeCreated = Time.time;

                    _points.Add(p);
                    _lastPosition = position;

                    //すべてのオリジナルポイントの補間ポイントを追加
                    if (_points.Count == 1) {
                        // The first point takes one smoothed slot, and each later point appends 1
                        // + subdivisions slots holding that same Point until the spline pass
                        // overwrites them. With subdivisions 4 the count goes 1, 6, 11, 16.
                        _smoothedPoints.Add(p);
                    } else if (_points.Count > 1) {
                        for (int i = 0; i < 1 + subdivisions; i++) {
                            _smoothedPoints.Add(p);
                        }
                    }

                    //元の点と隣の点を続ける補間点を更新します
                    //（トレイルガーベージをきれいにするポイント）
                    if (_points.Count >= 4) {
                        // Takes the newest min(count, BASE_POINT) raw points; with BASE_POINT 4
                        // and 10 points, that is indices 6 to 9.
                        int numberOfPointsToUse = _points.Count < BASE_POINT ? _points.Count : BASE_POINT;
                        Vector3[] pointPositions = new Vector3[numberOfPointsToUse];
                        for (int i = 0; i < numberOfPointsToUse; i++) {
                            pointPositions[i] = _points[_points.Count - numberOfPointsToUse + i].basePosition;
                        }

                        IEnumerable<Vector3> smoothedPositions = cChaseInterpolate.NewCatmullRom(pointPositions, subdivisions, false);
                        // Turned into a list so its length can right-align it with
                        // _smoothedPoints.
                        List<Vector3> smoothedList = new List<Vector3>(smoothedPositions);

                        float pointTimeStart = _points[_points.Count - numberOfPointsToUse].timeCreated;
                        float pointTimeEnd = _points[_points.Count - 1].timeCreated;

                        for (int i = 0; i < smoothedList.Count; i++) {
                            // Right-aligns the samples with the end of _smoothedPoints: with 16
                            // slots and 10 samples, sample 0 goes to slot 6 and sample 9 to slot
                            // 15. Samples that would fall before slot 0 are skipped.
                            int smoothedPointsIndex = _smoothedPoints.Count - (smoothedList.Count - i);
                            if (smoothedPointsIndex > -1 && smoothedPointsIndex < _smoothedPoints.Count) {
                                Point sP = new Point();
                                sP.basePosition = smoothedList[i];
                                // i / count never reaches 1; with times 1.0 and 1.3 and 10
                                // samples, sample 5 gets 1.15.
                                sP.timeCreated = Mathf.Lerp(pointTimeStart, pointTimeEnd, (float)i / (float)smoothedList.Count);

                                // A new Point is stored rather than editing the slot, because
                                // placeholder slots share one object with the raw point in
                                // _points.
                                _smoothedPoints[smoothedPointsIndex] = sP;
                            }
                        }
                    }

                    //新しい点に変更なし
                } else {
                    _points[_points.Count - 1].basePosition = GetPosition(m_BaseObj.transform.position);
                    _smoothedPoints[_smoothedPoints.Count - 1].basePosition = GetPosition(m_BaseObj.transform.position);
                }

            //最後の点と同じ場合、最後に追跡
            } else {
                // Below the minimum distance, the newest raw and smoothed points move to the
                // current position, so the trail's head stays on the target without adding points.
                if(_points.Count > 0) _points[_points.Count - 1].basePosition = GetPosition(m_BaseObj.transform.position);
                if(_smoothedPoints.Count > 0)_smoothedPoints[_smoothedPoints.Count - 1].basePosition = GetPosition(m_BaseObj.transform.position);
            }
        }

        // 生き残っている点
        RemoveOldPoints(_points);
        if (_points.Count == 0) {
            _trailMesh.Clear();
        }

        // 滑らかな点
        RemoveOldPoints(_smoothedPoints);
        if (_smoothedPoints.Count == 0) {
            _trailMesh.Clear();
        }
        #region glowtrail
        // Needs at least two smoothed points. Each point gives a top and bottom vertex, and each
        // neighbouring pair gives one quad of two triangles: 5 points give 10 vertices and 24
        // indices.
        List<Point> cacheForDirection = _smoothedPoints;
        if (cacheForDirection.Count > 1) {
            // create the quad
            Vector3[] verticesArray = new Vector3[cacheForDirection.Count * 2];
            Vector2[] uvArray = new Vector2[cacheForDirection.Count * 2];
            int[] indicesArray = new int[(cacheForDirection.Count - 1) * 6];
            Color[] colorArray = new Color[cacheForDirection.Count * 2];

            float minTime = cacheForDirection[0].timeCreated;
            float maxTime = cacheForDirection[cacheForDirection.Count - 1].timeCreated;

            // Maps creation times onto U from 0 to 1 along the trail.
            float maxTimeInv = 1.0f / (maxTime - minTime);

            for (int i = 0; i < cacheForDirection.Count; i++) {
                // Age fraction below is 0 for a point created now and 1 at _lifeTime; older points
                // were removed above.
                Point pointCache = cacheForDirection[i];
                // How far along in life the particle is from 0 -> 1
                float lifeTimeInterpolation = (Time.time - pointCache.timeCreated) / _lifeTime;

                // Positions				
                Vector3 lineStart = pointCache.basePosition;
                Vector3 lineEnd = pointCache.basePosition;
                Vector3 lineDirection = pointCache.basePosition;

                // The first point aims at the next one, and middle points aim from the previous to
                // the next. The last point extends its incoming segment: 2·current − previous,
                // minus current, gives current − previous.
                if (i == 0) {
                    // まず先に進む。（前の位置、現在の位置、次の位置）　＞　（次の位置ー現在の位置）　
                    //現在の位置は左右の長さです
                    lineDirection = cacheForDirection[i + 1].basePosition;
                } else if (i < cacheForDirection.Count - 1) {
                    lineStart = cacheForDirection[i - 1].basePosition;
                    lineDirection = cacheForDirection[i + 1].basePosition;
                } else {
                    //最後に目的地に向かう（次の位置ー現在の位置＋現在の位置ー前の位置）
                    lineDirection = lineStart + lineStart - cacheForDirection[i - 1].basePosition;
                }

                // Color
                Color segmentColor = Color.white;

                //  lifeTimeInterpolation 0-> 1
                segmentColor = Color.Lerp(Color.white, Color.clear, lifeTimeInterpolation);
                //colors(赤、緑、青)型の色を意味します

                if (_colors != null && _colors.Length > 0) {
                    // マテリアルのサイズを見つけますので、 我々は色を見つけるために使用することができます
                    float colorMat = lifeTimeInterpolation * (_colors.Length - 1);   //色の数
                    // With 3 colors at age 0.75: colorMat 1.5, low 1, high 2, colorInt 0.5, so the
                    // midpoint of colors[1] and colors[2]. The clamp pairs index 0 with 1 at
                    // birth. With one color, high is pulled back to 0 below and that color is used
                    // throughout.
                    float colorLow = Mathf.Floor(colorMat);                     //Floor 切捨て 
                    float colorHigh = Mathf.Clamp(Mathf.Ceil(colorMat), 1, _colors.Length-1);   //Ceil 切り上げ   Clamp 範囲制限curColor.b
                    float colorInt = Mathf.InverseLerp(colorLow, colorHigh, colorMat);
                    //二つの色を補間したものを戻します。

                    if (colorLow >= _colors.Length)
                        colorLow = _colors.Length - 1;
                    if (colorLow < 0)
                        colorLow = 0;

                    if (colorHigh >= _colors.Length)
                        colorHigh = _colors.Length - 1;
                    if (colorHigh < 0)
                        colorHigh = 0;

                    segmentColor = Color.Lerp(_colors[(int)colorLow], _colors[(int)colorHigh], colorInt);
                }

                // Size
                float segmentSize = 0f;

                //　もし、サイズ指定があったら
                if (_sizes != null && _sizes.Length > 0) {
                    //サイズごとの数
                    float sizeMat = lifeTimeInterpolation * (_sizes.Length - 1);
                    // Same keyframe lookup as the colors, applied to _sizes.
                    float sizeLow = Mathf.Floor(sizeMat);
                    float sizeHigh = Mathf.Clamp(Mathf.Ceil(sizeMat), 1, _sizes.Length-1);
                    float sizeInt = Mathf.InverseLerp(sizeLow, sizeHigh, sizeMat);

                    if (sizeLow >= _sizes.Length)
                        sizeLow = _sizes.Length - 1;
                    if (sizeLow < 0)
                        sizeLow = 0;

                    if (sizeHigh >= _sizes.Length)
                        sizeHigh = _sizes.Length - 1;
                    if (sizeHigh < 0)
                        sizeHigh = 0;

                    //リストのサイズにおける値を戻します
                    segmentSize = Mathf.Lerp(_sizes[(int)sizeLow], _sizes[(int)sizeHigh], sizeInt);
                }

                // グロー特殊効果の方向（前、現在、後）に垂直なベクトルを計算　
                //まとめると、始点、終点、方向
                lineDirection = (lineDirection - lineStart).normalized;
                //直線になる

                // 垂直の垂線を作ります。
                Vector3 lineNormal = new Vector3(lineDirection.y, -lineDirection.x, 0);

                // 垂線の左右1ドットを作る。
                Vector3 wingOffset = lineNormal * (_width + segmentSize * 0.5f);

                //今の点からなめらかに曲がるように
                //（古い点から新しい点へ変位させる）
                if (i > 0) {
                    //昔の左みぎ
                    Vector3 prevTop = verticesArray[(i - 1) * 2];    //verticesArray
                    Vector3 prevBottom = verticesArray[(i - 1) * 2 + 1];

                    //最後の点の左右
                    Vector3 topNow = lineEnd + wingOffset;
                    // Each side sits _width + size/2 from the point along (dir.y, −dir.x, 0), a
                    // perpendicular in the XY plane that drops any z in the direction.
                    Vector3 bottomNow = lineEnd - wingOffset;

                    // Signed distances of the previous edge's vertices ahead of the current point
                    // along the travel direction.
                    float top = Vector3.Dot(prevTop - lineEnd, lineDirection);
                    float bottom = Vector3.Dot(prevBottom - lineEnd, lineDirection);

                    // Same sign means the previous edge lies wholly on one side of the point, so
                    // new vertices are used. On sharp turns the signs differ, and the side whose
                    // old vertex lies ahead keeps it, so that side does not fold back over itself.
                    if (top * bottom >= 0) {
                        //直線の始端と終端の左右の位置を変えない
                        verticesArray[i * 2] = topNow;
                        verticesArray[i * 2 + 1] = bottomNow;
                    } else if (top > 0) {
                        //線の左端の内側を旧位置に修正
                        verticesArray[i * 2] = prevTop;
                        verticesArray[i * 2 + 1] = bottomNow;
                    } else {
                        //線の右端の内側を旧位置に戻す
                        verticesArray[i * 2] = topNow;
                        verticesArray[i * 2 + 1] = prevBottom;
                    }
                } else {
                    // 最終目的地に直線の始端と終端の左右を配置する場合
                    verticesArray[i * 2] = lineEnd + wingOffset;
                    verticesArray[i * 2 + 1] = lineEnd - wingOffset;
                }

                //3次配列の色
                colorArray[i * 2] = colorArray[i * 2 + 1] = segmentColor;

                // The newest point (maxTime) gets U 0 and the oldest gets U 1; V is 0 on the top
                // edge and 1 on the bottom.
                float uvTime = (maxTime - pointCache.timeCreated) * maxTimeInv;
                uvArray[i * 2] = new Vector2(uvTime, 0f);
                uvArray[i * 2 + 1] = new Vector2(uvTime, 1f);

                //直線の表示面積が　２ドット以上の時　三角と四角で表示
                if (i > 0) {
                    // Two triangles per segment; for i = 1 they are (0,1,2) and (3,2,1).
                    indicesArray[(i - 1) * 6] = i * 2 - 2;
                    indicesArray[(i - 1) * 6 + 1] = i * 2 - 1;
                    indicesArray[(i - 1) * 6 + 2] = i * 2;

                    indicesArray[(i - 1) * 6 + 3] = i * 2 + 1;
                    indicesArray[(i - 1) * 6 + 4] = i * 2;
                    indicesArray[(i - 1) * 6 + 5] = i * 2 - 1;
                }
            }
            // Clearing first drops the old triangle list, so a vertex array shorter than the last
            // one does not leave indices past its end.
            _trailMesh.Clear();

            _trailMesh.vertices = verticesArray;
            _trailMesh.colors = colorArray;
            _trailMesh.uv = uvArray;
            _trailMesh.triangles = indicesArray;
        }
        #endregion
    }

    /**
     * 古いポイントを除く
     * */
    private void RemoveOldPoints(List<Point> pointList) {
        // Collects first and removes afterwards, since removing from a list while enumerating it
        // throws. A Point shared by several slots is listed once per slot, and each Remove takes
        // one occurrence, so every copy goes.
        List<Point> pointsToRemove = new List<Point>();

        foreach(Point point in pointList) {
            // Strictly older than _lifeTime; a point exactly _lifeTime old survives this pass.
            if (Time.time - point.timeCreated > _lifeTime) {
                pointsToRemove.Add(point);
            }
        }

        foreach (Point point in pointsToRemove) {
            pointList.Remove(point);
        }
    }
    /***
     * 軌跡を消す
     * */
    private void DestroyTrailObject() {
        // The null checks let teardown run before Start2 has built anything, or a second time.
        if (_trailObject != null) {
            if (_trailObject.renderer != null) {
                Destroy(_trailObject.renderer.material);
                _trailObject.renderer.material = null;
            }
            MeshFilter mf = _trailObject.GetComponent<MeshFilter>();
            if (mf.mesh != null) {
                Destroy(mf.mesh);
                mf.mesh = null;
            }
            Destroy(_trailObject);
        }
        if (_trailMesh != null) {
            _trailMesh.Clear();
            Destroy(_trailMesh);
            _trailMesh = null;
        }
    }



}
