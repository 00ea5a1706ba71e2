/*
 * Draws a ribbon that follows a target transform by keeping a short history of its positions,
 * right vectors and up vectors, and building a strip mesh with two vertices per history point.
 * Start allocates resolution+1 history slots and builds the mesh once. After that, LateUpdate
 * shifts the history, caps each segment's length and calls UpdateMesh, but only while draw has
 * turned drawing on, the target has moved and time was not stopped. UpdateMesh also scrolls the
 * texture along the ribbon. Shape changes recolour the renderer's material, and Invincible blinks
 * its _Alpha property with a looping DOTween sequence.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Trail : MonoBehaviour {

    public Transform target;                    //TrailTarget
    public Vector3 offset;                      //Offset
    /// <summary>
    /// The history holds resolution+1 points, so the ribbon has resolution quads; spread/resolution
    /// is the longest any one segment may be.
    /// </summary>
    public int resolution;                      //切片數量分辨率
    /// <summary>
    /// Upper bound on the ribbon's length, and also the distance along the ribbon over which the
    /// texture repeats once.
    /// </summary>
    public float spread;                        //拖曳面片長度
    /// <summary>
    /// Half-width: each edge vertex sits width along the point's right vector, so the ribbon is
    /// 2*width wide.
    /// </summary>
    public float width;                         //寬

    /// <summary>
    /// Index 0 is the newest sample and higher indices are older; the three history arrays are
    /// shifted together and share one length.
    /// </summary>
    private Vector3[] lineSegmentPositions;
    private Vector3[] lineSegmentRights;
    private Vector3[] lineSegmentUps;
    /// <summary>
    /// Vertex 2i is the left edge and 2i+1 the right edge of history point i; normals and UVs use
    /// the same indexing and are reused every frame.
    /// </summary>
    private Vector3[] verticesArray;
    private Vector3[] normalsArray;
    private Vector2[] uvArray;
    private MeshFilter mf;
    private Mesh mesh;
    /// <summary>
    /// UV scroll offset in world units, kept in [0, spread) by UpdateMesh as long as one frame's
    /// step is smaller than spread.
    /// </summary>
    private float sum_distance = 0;                  //偏移量
    private bool isDraw = false;
    /// <summary>
    /// Scroll rate in spreads per second: each frame moves the offset by
    /// deltaTime*spread*move_speed.
    /// </summary>
    public float move_speed;
    private Sequence invincible_trail_sequence;

    private Shape shape = Shape.RECTANGLE;
    private Shape preShape = Shape.RECTANGLE;
    private Material material;
    /// <summary>
    /// One colour per shape, used by changePath as indices 0 to 3 for RECTANGLE, TRIANGLE, CIRCLE
    /// and STAR; Start applies index 0.
    /// </summary>
    private Color[] trail_colors = { new Color(240.0f / 255.0f, 0.0f / 255.0f, 68.0f / 255.0f),new Color(0, 209.0f / 255.0f, 240.0f / 255.0f),new Color(240.0f / 255.0f, 215.0f / 255.0f, 0),new Color(160.0f / 255.0f, 0, 240.0f / 255.0f), };
    // Use this for initialization
    void Start() {

        // Every slot starts at this object's position, so the first mesh has zero length until
        // LateUpdate pushes new samples.
        lineSegmentPositions = new Vector3[resolution + 1];
        lineSegmentRights = new Vector3[resolution + 1];
        lineSegmentUps = new Vector3[resolution + 1];

        for (int i = 0; i < lineSegmentPositions.Length; i++) {
            lineSegmentPositions[i] = new Vector3();
            lineSegmentRights[i] = new Vector3();
            lineSegmentUps[i] = new Vector3();

            lineSegmentPositions[i] = transform.position;
            lineSegmentRights[i] = transform.right;
            lineSegmentUps[i] = transform.up;
        }
        CreateMesh(lineSegmentPositions, lineSegmentRights, lineSegmentUps);
        // material may already be set if setPreShape ran before Start; reading .material gives
        // this renderer its own material instance, so colour changes stay local to it.
        if (material == null) {
            material = GetComponent<MeshRenderer>().material;
        }
        material.color = trail_colors[0];
    }

    // Update is called once per frame
    void Update() {
    }

    void LateUpdate() {
        // World rotation is cleared every frame, so a parent's rotation never turns the mesh,
        // whose vertices are written from world-space target positions.
        transform.position = Vector3.zero + transform.localPosition;
        transform.eulerAngles = Vector3.zero;
        // Samples only when the target has left the newest stored point, drawing is on and time
        // was not stopped at the end of the last frame.
        if (lineSegmentPositions[0] != target.position && isDraw && !isPause) {
            // Shifts from the end backwards, so each slot copies its older neighbour before that
            // neighbour is overwritten; the oldest sample drops off.
            for (int i = lineSegmentPositions.Length - 1; i > 0; i--) {
                lineSegmentPositions[i] = lineSegmentPositions[i - 1];
                lineSegmentRights[i] = lineSegmentRights[i - 1];
                lineSegmentUps[i] = lineSegmentUps[i - 1];
            }

            lineSegmentPositions[0] = target.position + 0.1f * target.forward;//修正位置
            lineSegmentRights[0] = target.right;
            lineSegmentUps[0] = target.up;

            for (int i = 1; i < lineSegmentPositions.Length; i++) {
                // Caps each segment by pulling point i toward point i-1, working outward from the
                // newest point so each moved point feeds the next check. Example: spread 5 and
                // resolution 10 give a limit of 0.5; a gap of 2 gives a rate of 0.25, which puts
                // the point 0.5 from its neighbour.
                if (Mathf.Abs(Vector3.Distance(lineSegmentPositions[i - 1], lineSegmentPositions[i])) > spread / resolution) {
                    float rate = ((spread / resolution) / Mathf.Abs(Vector3.Distance(lineSegmentPositions[i - 1], lineSegmentPositions[i])));
                    lineSegmentPositions[i] = Vector3.Lerp(lineSegmentPositions[i - 1], lineSegmentPositions[i], rate);
                    lineSegmentRights[i] = Vector3.Lerp(lineSegmentRights[i - 1], lineSegmentRights[i], rate);
                    lineSegmentUps[i] = Vector3.Lerp(lineSegmentUps[i - 1], lineSegmentUps[i], rate);
                }
            }

            UpdateMesh(lineSegmentPositions, lineSegmentRights, lineSegmentUps);
        }
        // Set after the check above, so a pause or resume takes effect on the next LateUpdate;
        // slowed time such as 0.65 still counts as running.
        isPause = Time.timeScale <= 0f;
    }

    public void setTarget(Transform target) {
        this.target = target;
    }

    /// <summary>
    /// Sets topology, normals, placeholder UVs and per-vertex colours once; UpdateMesh later
    /// rewrites only positions, normals and UVs, so the triangles, colours and bounds set here
    /// persist.
    /// </summary>
    private void CreateMesh(Vector3[] lineSegmentPositions, Vector3[] lineSegmentRights, Vector3[] lineSegmentUps) {
        mf = GetComponent<MeshFilter>();
        mesh = new Mesh();
        mf.mesh = mesh;

        verticesArray = new Vector3[lineSegmentPositions.Length * 2];

        normalsArray = new Vector3[lineSegmentPositions.Length * 2];

        uvArray = new Vector2[lineSegmentPositions.Length * 2];

        List<int> trianglesArray = new List<int>();

        List<Color> color = new List<Color>();

        for (int i = 0; i < lineSegmentPositions.Length; i++) {
            Vector3 right = lineSegmentRights[i] * width;
            verticesArray[i * 2] = lineSegmentPositions[i] - right;
            normalsArray[i * 2 + 0] = lineSegmentUps[i];

            verticesArray[i * 2 + 1] = lineSegmentPositions[i] + right;
            normalsArray[i * 2 + 1] = lineSegmentUps[i];
        }

        // Adds two triangles for each pair of neighbouring points, joining the left and right
        // vertices of point i with those of point i+1. With resolution 10 there are 22 vertices,
        // 10 quads and 60 indices.
        for (int i = 0; i < verticesArray.Length;) {//設定面片的點陣圖
            if (i + 3 < verticesArray.Length) {
                trianglesArray.Add(i);
                trianglesArray.Add(i + 1);
                trianglesArray.Add(i + 3);
                trianglesArray.Add(i);
                trianglesArray.Add(i + 3);
                trianglesArray.Add(i + 2);
            }
            else {
                break;
            }
            i = i + 2;
        }

        // u is 0 on the left edge and 1 on the right; v is replaced by the distance along the
        // ribbon in UpdateMesh.
        for (int i = 0; i < verticesArray.Length; i += 2) {//設定貼圖
            uvArray[i] = new Vector2(0, 1);
            uvArray[i + 1] = new Vector2(1, 1);
        }

        // Vertex colours fade in pairs from opaque at the head to transparent at the tail. Unity
        // expects one colour per vertex, and these 22 entries fit resolution 10 (11 points).
        color.Add(new Color(1, 1, 1, 1));//設定顏色
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 1));
        color.Add(new Color(1, 1, 1, 0.8f));
        color.Add(new Color(1, 1, 1, 0.8f));
        color.Add(new Color(1, 1, 1, 0.6f));
        color.Add(new Color(1, 1, 1, 0.6f));
        color.Add(new Color(1, 1, 1, 0.4f));
        color.Add(new Color(1, 1, 1, 0.4f));
        color.Add(new Color(1, 1, 1, 0.2f));
        color.Add(new Color(1, 1, 1, 0.2f));
        color.Add(new Color(1, 1, 1, 0.0f));
        color.Add(new Color(1, 1, 1, 0.0f));

        mesh.vertices = verticesArray;
        mesh.normals = normalsArray;
        mesh.uv = uvArray;

        mesh.triangles = trianglesArray.ToArray();
        //避免mesh被剔除
        mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 10000);

        mesh.colors = color.ToArray();


        // Tells Unity the vertex data will be rewritten often, as UpdateMesh does on every drawing
        // frame.
        mesh.MarkDynamic();
    }

    /// <summary>
    /// Rebuilds the edge vertices from the history and sets v to the scroll offset plus the
    /// distance walked along the points, divided by spread.
    /// </summary>
    private void UpdateMesh(Vector3[] lineSegmentPositions, Vector3[] lineSegmentRights, Vector3[] lineSegmentUps) {
        float distance = 0;
        // Example: spread 5, move_speed 2 and deltaTime 0.1 take 1 off each frame, so 0.5 becomes
        // -0.5 and wraps to 4.5.
        sum_distance -= Time.deltaTime * spread * move_speed;
        if (sum_distance < 0) {
            sum_distance += spread;
        }
        distance += sum_distance;

        for (int i = 0; i < lineSegmentPositions.Length; i++) {
            Vector3 right = lineSegmentRights[i] * width;
            verticesArray[i * 2] = lineSegmentPositions[i] - right;
            normalsArray[i * 2 + 0] = lineSegmentUps[i];

            verticesArray[i * 2 + 1] = lineSegmentPositions[i] + right;
            normalsArray[i * 2 + 1] = lineSegmentUps[i];

            // Adds the length of segment i; the first point carries only the scroll offset.
            distance += (i == 0) ? 0 : Vector3.Distance(lineSegmentPositions[i], lineSegmentPositions[i - 1]);

            // v grows by 1 for each spread of ribbon length, so the texture repeats with the same
            // period as sum_distance wraps and appears to slide along the ribbon.
            uvArray[i * 2] = new Vector2(0, distance / spread);
            uvArray[i * 2 + 1] = new Vector2(1, distance / spread);
        }

        mesh.vertices = verticesArray;
        mesh.normals = normalsArray;
        mesh.uv = uvArray;
    }

    /// <summary>
    /// Collapses every point onto the target so the trail restarts with zero length; needs the
    /// arrays built in Start and a set target, and does nothing while the object is inactive.
    /// </summary>
    public void reset() {
        if (gameObject.activeSelf) {
            for (int i = 0; i < lineSegmentPositions.Length; i++) {
                lineSegmentPositions[i] = new Vector3();
                lineSegmentRights[i] = new Vector3();
                lineSegmentUps[i] = new Vector3();

                lineSegmentPositions[i] = target.position;
                lineSegmentRights[i] = target.right;
                lineSegmentUps[i] = target.up;
            }
            UpdateMesh(lineSegmentPositions, lineSegmentRights, lineSegmentUps);
        }
    }

    /// <summary>
    /// Clears the old history before sampling starts, so the first new sample does not stretch back
    /// to where the trail last stopped.
    /// </summary>
    public void draw() {//當觸發開始時呼叫
        reset();
        if (shape != preShape) {
            changePath();
        }

        isDraw = true;
    }

    public void stop() {
        isDraw = false;
    }

    /// <summary>
    /// Stores the shape and recolours at once through changePath, which also copies it into shape.
    /// </summary>
    public void setPreShape(Shape shape) {
        preShape = shape;
        changePath();
    }

    /// <summary>
    /// Shapes outside the four cases keep the current colour. _Alpha is set back to full, which
    /// also restores visibility after a blink was stopped partway.
    /// </summary>
    private void changePath() {
        if (material == null) {
            material = GetComponent<MeshRenderer>().material;
        }
        shape = preShape;
        switch (shape) {
            case Shape.RECTANGLE:
                material.color = trail_colors[0];
                break;
            case Shape.TRIANGLE:
                material.color = trail_colors[1];
                break;
            case Shape.CIRCLE:
                material.color = trail_colors[2];
                break;
            case Shape.STAR:
                material.color = trail_colors[3];
                break;
        }
        material.SetFloat("_Alpha", 1);
    }

    /// <summary>
    /// Needs material set by Start or changePath. The old loop is killed first so only one sequence
    /// drives _Alpha; each cycle fades to 0 over 0.25 s and back over 0.25 s, repeating until
    /// InvincibleOff.
    /// </summary>
    public void Invincible() {
        if (invincible_trail_sequence != null) {
            invincible_trail_sequence.Kill();
            invincible_trail_sequence = null;
        }
        invincible_trail_sequence = DOTween.Sequence()
            .Append(material.DOFloat(0, "_Alpha", 0.25f))
            .Append(material.DOFloat(1, "_Alpha", 0.25f))
            .SetLoops(-1);//循環執行
    }
    /// <summary>
    /// Stops the blink but leaves _Alpha at whatever value it had reached; changePath is what sets
    /// it back to 1.
    /// </summary>
    public void InvincibleOff() {
        if (invincible_trail_sequence != null) {
            invincible_trail_sequence.Kill();
            invincible_trail_sequence = null;
        }
    }
    public Texture[] texture;
    /// <summary>
    /// Picks the texture by the index from getTrailNum(true) and acts only for values below 5, so
    /// texture needs entries up to index 4.
    /// </summary>
    public void UpdateTexture() {
        if (GameData.Instance.getTrailNum(true) < 5)
        {
            if (material == null)
            {
                material = GetComponent<MeshRenderer>().material;
            }
            material.mainTexture = texture[GameData.Instance.getTrailNum(true)];
        }
    }

    /// <summary>
    /// True when Time.timeScale was zero or less at the end of the last LateUpdate.
    /// </summary>
    private bool isPause;
}
