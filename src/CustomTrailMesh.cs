/*
 * Draws a ribbon mesh along a chain of points that trail behind this object. Start lays out
 * resolution points spaced spread apart along forward, and CreateMesh builds a strip with two
 * vertices per point. Each Update eases every point toward the one before it and rewrites the
 * vertices relative to the object. LateUpdate moves the object itself: it sits at target plus
 * offset when grounded and attached, and otherwise drifts forward at the player's follow speed.
 */
using System.Collections.Generic;
using UnityEngine;
using Dreamteck.Splines;

public class CustomTrailMesh : MonoBehaviour
{
    private Vector3[] lineSegmentPositions; //Array of line segment position values
    private Vector3[] lineSegmentVelocities; //Array of line segment velocity values

    private Vector3 facingDirection;
    public Transform target; //Target for our line to follow
    public Vector3 offset; //Offset for our line to follow target from
    public int resolution; //How many line segments our line has
    public float spread; //How far apart our line segments are
    public float lagTime; //Lag of each segment behind the one in front
    public float width; //Width of our trail


    private MeshFilter mf;
    private Mesh mesh;

    public Player player;
    public bool grounded;
    public LayerMask groundLayer;
    /// <summary>
    /// Starts true, so LateUpdate uses the drifting branch until it is cleared, and
    /// PlayerController_PlayerDied sets it back to true.
    /// </summary>
    private bool detached = true;
    void CreateMesh(Vector3[] positions)
    {

        mf = GetComponent<MeshFilter>();

        mesh = new Mesh();
        mf.mesh = mesh;

        // The width is added on each side along world x, so the strip is 2 * width across.
        Vector3 widthVector = Vector3.right * width;

        List<Vector3> meshVertices = new List<Vector3>(); //Verts of mesh
        List<Vector3> meshNormals = new List<Vector3>(); //Normals of mesh
        List<Vector2> meshUVs = new List<Vector2>(); //UVs of mesh
        List<int> triangles = new List<int>(); //Triangles of mesh

        int triangleCount = 0;

        for (int i = 0; i < positions.Length; i++)
        {
            meshVertices.Add(positions[i] - widthVector);
            meshNormals.Add(Vector3.up);
            meshVertices.Add(positions[i] + widthVector);
            meshNormals.Add(Vector3.up);
        }


        // Each step uses one pair of vertices and builds two triangles to the next pair. For
        // example, 3 points give 6 vertices and 4 triangles, and the loop stops at i = 4 because 7
        // > 6.
        for (int i = 0; i < meshVertices.Count;)
        {

            if (i + 3 <= meshVertices.Count)
            {
                triangles.Add(i);
                triangles.Add(i + 1);
                triangles.Add(i + 2);

                triangles.Add(i + 2);
                triangles.Add(i + 1);
                triangles.Add(i + 3);

                triangleCount += 2;

                i += 2;
            }
            else
            {
                break;
            }

        }

        for (int i = 0; i < meshVertices.Count; i += 2)
        {
            Vector3 temp_v = meshVertices[i + 0];
            // U is 0 on the left edge and 1 on the right, and V is the vertex z, so the texture
            // repeats along z in mesh units.
            meshUVs.Add(new Vector2(0, temp_v.z));
            temp_v = meshVertices[i + 1];
            meshUVs.Add(new Vector2(1, temp_v.z));
        }

        mesh.vertices = meshVertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.normals = meshNormals.ToArray();
        mesh.uv = meshUVs.ToArray();
        // The bounds are large and fixed because they are never recalculated when the vertices
        // move, which keeps the trail from being culled.
        mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 10000);

        // Hints to Unity that the vertex data will be rewritten every frame.
        mesh.MarkDynamic();

    }

    void LateUpdate()
    {
        if(grounded==false || this.detached){
            // The drift goes along world z, not along the target's heading.
            this.transform.position += Vector3.forward * Time.deltaTime * this.player.FollowSpeed();
        }
        else{
            this.transform.position = target.position + offset;
        }
        
      
    }
    
    void PlayerController_PlayerDied()
    {
        this.detached=true;
    }
    void SetMeshVertices(Vector3[] positions)
    {

        Vector3 widthVector = Vector3.right * width;
        List<Vector3> meshVertices = new List<Vector3>();

        for (int i = 0; i < positions.Length; i++)
        {
            // Removing the object's position turns the world-space points into mesh-local
            // vertices. Only the position is removed, not any rotation or scale.
            meshVertices.Add(positions[i] - widthVector - this.transform.position);
            meshVertices.Add(positions[i] + widthVector - this.transform.position);
        }
        mesh.vertices = meshVertices.ToArray();
    }
    // Start is called before the first frame update
    void Start()
    {
        //Initialise LineSegment arrays
        lineSegmentPositions = new Vector3[resolution];
        lineSegmentVelocities = new Vector3[resolution];
        facingDirection = transform.forward;

        for (int i = 0; i < lineSegmentPositions.Length; i++)
        {
            lineSegmentPositions[i] = new Vector3();
            lineSegmentVelocities[i] = new Vector3();

            if (i != 0)
            {
                // The first layout places each point spread * i ahead along forward from the
                // object.
                lineSegmentPositions[i] = transform.position + (facingDirection * (spread * i));
            }
            else
            {
                lineSegmentPositions[i] = transform.position;
            }
        }
        CreateMesh(lineSegmentPositions);
    }
    void Update()
    {
        facingDirection = transform.forward;
        for (int i = 0; i < lineSegmentPositions.Length; i++)
        {
            if (i != 0)
            {
                // Each point eases toward the previous point plus spread along forward. At 60 fps,
                // Time.deltaTime * 20 is about 0.33, so it closes about a third of the gap per
                // frame.
                lineSegmentPositions[i] = Vector3.Lerp(lineSegmentPositions[i], lineSegmentPositions[i - 1] + (facingDirection * spread), Time.deltaTime * 20);
            }

            else
            {
                lineSegmentPositions[i] = transform.position;
            }
            // SetMeshVertices rewrites the whole vertex array from the current point positions.
            SetMeshVertices(lineSegmentPositions);
        }
    }
}
