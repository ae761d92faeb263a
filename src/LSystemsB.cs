/*
 * Grows a branching tube mesh from the numbers in read, and saves or loads read through
 * DataManager. LSysInit clears the geometry lists and walks the segments, with the random tables
 * choosing forks and bends. It records each segment through AddSegment and tops up the leaf levels
 * by the time asleep. It ends with BuildMesh, which copies the parallel coordinate lists into a
 * new Mesh.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// L-System の盆栽 (LSystemB プレファブ)。read のモデルから枝と節を生やし、メッシュを作る。
/// 同じモデルからは必ず同じ木になる。
/// </summary>
public class LSystemsB : MonoBehaviour
{
	/// <summary>
	/// Joined with a slot number: slot 1 is LSystemsModel_1 and slot 0 is LSystemsModel_0.
	/// </summary>
	const string PREF_KEY = "LSystemsModel_";
	public LSystemsModel read = new LSystemsModel();

	// 保存データの読み込み (再成長前の保存 1 を優先し、なければ種の保存 0)
	public void SerializableDataLoad()
	{
		LSystemsModel model = DataManager.Load<LSystemsModel>(PREF_KEY + 1);
		if (model == null)
		{
			model = DataManager.Load<LSystemsModel>(PREF_KEY + 0);
		}
		if (model != null)
		{
			read = model;
		}
	}

	public void SerializableDataSave(int type)
	{
		// Load reads only slots 1 and 0, so any other type value is written but never loaded back.
		DataManager.Save(PREF_KEY + type, read);
		PlayerPrefs.Save();
	}

	public void LSysInit(float sleepDiffTime)
	{
		// leafGrowthBarometer is not cleared, so leaf levels survive a rebuild.
		read.numberSegments.Clear();
		read.angle.Clear();
		read.curBotRadius.Clear(); read.curTopRadius.Clear();
		read.segmentPosX.Clear(); read.segmentPosY.Clear(); read.segmentPosZ.Clear();
		read.segmentRotX.Clear(); read.segmentRotY.Clear(); read.segmentRotZ.Clear(); read.segmentRotW.Clear();
		read.gverticesX.Clear(); read.gverticesY.Clear(); read.gverticesZ.Clear();
		read.gnormalesX.Clear(); read.gnormalesY.Clear(); read.gnormalesZ.Clear();
		read.guvsX.Clear(); read.guvsY.Clear(); read.gtriangles.Clear(); read.topVertices.Clear();
		read.minVertex.Clear(); read.maxVertex.Clear(); read.minTriangle.Clear(); read.maxTriangle.Clear();

		// 枝ごとの先端位置と向き
		var branchEnd = new List<Vector3> { Vector3.zero };
		var branchRot = new List<Quaternion> { Quaternion.identity };
		read.numberSegments.Add(0);
		read.angle.Add(0f);
		read.currentBranchId = 0;
		// A fractional count rounds up: 12.3 gives 13 segments.
		int total = Mathf.CeilToInt(read.numberSegmentsAdd);
		for (int i = 0; i < total; i++)
		{
			// The random tables are reused every 100 segments, so each needs at least min(total,
			// 100) entries.
			int r = i % 100;
			// 種 P5 で枝分かれ、P2〜P4 で角度を決める
			if (i > 0 && read.RandFloatP5[r] > 0.6f)
			{
				// A fork starts at the tip of the current branch, and every later segment goes to
				// the new branch, so a branch that forks stops growing.
				int from = read.currentBranchId;
				float branchAngle = read.iniAngle + read.RandFloatP3[r] * 30f;
				branchEnd.Add(branchEnd[from]);
				branchRot.Add(branchRot[from] * Quaternion.Euler(branchAngle, read.RandFloatP2[r] * 128f, read.RandFloatP4[r] * 45f));
				read.numberSegments.Add(0);
				read.angle.Add(branchAngle);
				read.currentBranchId = branchEnd.Count - 1;
			}
			int b = read.currentBranchId;
			float t = total <= 1 ? 0f : (float)i / total;
			// The top radius uses the next step's t, so each top radius equals the next bottom
			// radius. With 4 segments tapering from 1 to 0.2, segment index 1 runs from 0.8 to
			// 0.6.
			float bottom = Mathf.Lerp(read.segBottomRadius, read.segTopRadius, t);
			float top = Mathf.Lerp(read.segBottomRadius, read.segTopRadius, (float)(i + 1) / total);
			// Each segment tilts up to 8 degrees per axis off the branch heading. That tilt then
			// becomes the new heading, so bends add up along a branch.
			Quaternion rot = branchRot[b] * Quaternion.Euler(read.RandFloatP3[r] * 8f, read.RandFloatP2[r] * 8f, read.RandFloatP4[r] * 8f);
			Vector3 start = branchEnd[b];
			AddSegment(start, rot, bottom, top);
			branchEnd[b] = start + rot * Vector3.up * read.segLength;
			branchRot[b] = rot;
			read.numberSegments[b]++;
		}
		// Keeps one level per branch. The list only grows, so entries left from a larger earlier
		// tree stay.
		while (read.leafGrowthBarometer.Count < read.numberSegments.Count)
		{
			read.leafGrowthBarometer.Add(0f);
		}
		// 寝ていた時間の分だけ葉が育つ (成長単位時間で満タン)
		for (int i = 0; i < read.leafGrowthBarometer.Count; i++)
		{
			// Example: a level of 0.7 after sleeping half a growth unit becomes 1.2, which is
			// clamped to 1.
			read.leafGrowthBarometer[i] = Mathf.Clamp01(read.leafGrowthBarometer[i] + sleepDiffTime / Constant.TIME_TO_GROWTH_POINT_UNIT);
		}
		read.currentSegmentId = total - 1;
		read.nBranchesToAdd = read.numberSegments.Count;
		read.verticesOffset = read.gverticesX.Count;
		BuildMesh();
	}

	void AddSegment(Vector3 start, Quaternion rot, float bottom, float top)
	{
		// Each segment adds two rings of nbSides vertices and nbSides quads. With nbSides 6, that
		// is 12 vertices and 36 triangle indices, and the first and last of each are recorded per
		// segment.
		int firstVertex = read.gverticesX.Count;
		read.minVertex.Add(firstVertex);
		read.minTriangle.Add(read.gtriangles.Count);
		read.segmentPosX.Add(start.x); read.segmentPosY.Add(start.y); read.segmentPosZ.Add(start.z);
		read.segmentRotX.Add(rot.x); read.segmentRotY.Add(rot.y); read.segmentRotZ.Add(rot.z); read.segmentRotW.Add(rot.w);
		read.curBotRadius.Add(bottom); read.curTopRadius.Add(top);
		for (int ring = 0; ring < 2; ring++)
		{
			float radius = ring == 0 ? bottom : top;
			for (int s = 0; s < read.nbSides; s++)
			{
				float a = 2f * Mathf.PI * s / read.nbSides;
				Vector3 normal = rot * new Vector3(Mathf.Cos(a), 0f, Mathf.Sin(a));
				Vector3 v = start + rot * new Vector3(0f, ring * read.segLength, 0f) + normal * radius;
				read.gverticesX.Add(v.x); read.gverticesY.Add(v.y); read.gverticesZ.Add(v.z);
				read.gnormalesX.Add(normal.x); read.gnormalesY.Add(normal.y); read.gnormalesZ.Add(normal.z);
				read.guvsX.Add((float)s / read.nbSides); read.guvsY.Add(ring);
				if (ring == 1) read.topVertices.Add(read.gverticesX.Count - 1);
			}
		}
		for (int s = 0; s < read.nbSides; s++)
		{
			// The last side wraps to vertex 0 of the ring. No seam vertex is duplicated, so that
			// quad's u runs from (n-1)/n back to 0.
			int a = firstVertex + s, b = firstVertex + (s + 1) % read.nbSides;
			int c = a + read.nbSides, d = b + read.nbSides;
			read.gtriangles.AddRange(new[] { a, c, b, b, c, d });
		}
		read.maxVertex.Add(read.gverticesX.Count - 1);
		read.maxTriangle.Add(read.gtriangles.Count - 1);
	}

	void BuildMesh()
	{
		int n = read.gverticesX.Count;
		var vertices = new Vector3[n];
		var normals = new Vector3[n];
		var uv = new Vector2[n];
		for (int i = 0; i < n; i++)
		{
			vertices[i] = new Vector3(read.gverticesX[i], read.gverticesY[i], read.gverticesZ[i]);
			normals[i] = new Vector3(read.gnormalesX[i], read.gnormalesY[i], read.gnormalesZ[i]);
			uv[i] = new Vector2(read.guvsX[i], read.guvsY[i]);
		}
		MeshFilter filter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
		// Every coordinate list must match gverticesX in length. A fresh Mesh is made on each
		// call.
		filter.mesh = new Mesh { vertices = vertices, normals = normals, uv = uv, triangles = read.gtriangles.ToArray() };
	}
}
