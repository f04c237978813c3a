/*
 * Builds and caches meshes holding one triangle per cell of a width-by-height grid, split so that
 * no mesh passes 65000 vertices. GetMeshes returns the cached array while its triangle count still
 * matches, and otherwise builds new meshes through GetMesh. Cleanup destroys them so the next call
 * rebuilds.
 */
using UnityEngine;
using System;

		[Serializable]
		public class Triangles : MonoBehaviour {		
		
			[NonSerialized] public static    Mesh[]      meshes;
			[NonSerialized] public static    int         currentTris;
			
			public static bool HasMeshes () {
				return meshes != null && Array.TrueForAll(meshes, (m) => m != null);
			}
			
			public static void Cleanup () {
				if ( meshes == null )
					return;
					
				for ( int i = 0; i < meshes.Length; i++ ) {
					if ( meshes[i] != null ) {
						UnityEngine.Object.DestroyImmediate(meshes[i]);
						meshes[i] = null;
					}
				}
				
				meshes = null;
			}
			
			public static Mesh[] GetMeshes ( int totalWidth, int totalHeight ) {
				
				if ( HasMeshes() && currentTris == (totalWidth*totalHeight) )
					return meshes;
				Cleanup(); // destroys the old meshes before new ones replace them
					
				// There are three vertices per triangle, so 21666 triangles keep a mesh at 64998
				// vertices. A 200 by 150 grid's 30000 triangles become two meshes of 21666 and
				// 8334.
				int triCapacity = 65000 / 3;
				int totalTris = totalWidth*totalHeight;
				currentTris = totalTris;
				int totalMeshes = Mathf.CeilToInt(1.0f * totalTris / (1.0f*triCapacity));
				meshes = new Mesh[totalMeshes];
				
				int t = 0;
				int i = 0;
				for ( t = 0; t < totalTris; t += triCapacity, i++ ) {
					int triCount = Mathf.FloorToInt(Mathf.Clamp(totalTris - t, 0, triCapacity));
					meshes[i] = GetMesh(triCount, t, totalWidth, totalHeight);
				}
				
				return meshes;
			}
			
			public static Mesh GetMesh ( int triCount, int triOffset, int totalWidth, int totalHeight ) {
			
				Mesh m = new Mesh();
				// DontSave meshes survive scene loads and must be destroyed explicitly, as Cleanup
				// does.
				m.hideFlags = HideFlags.DontSave;
				
				Vector3[] v = new Vector3[triCount*3];
				Vector2[] uv1 = new Vector2[triCount*3];
				Vector2[] uv2 = new Vector2[triCount*3];
				int[] tri = new int[triCount*3];
				for ( int i = 0; i < triCount; i++ ) {
					
					int i3 = i*3;
					
					int triI = (triOffset + i);
					
					// Cells run row by row: with width 4 and height 2, index 6 is column 2, row 1,
					// giving x 0.5, y 0.5 and a center of (0, 0, 1).
					float x = Mathf.Floor(triI % (totalWidth)) / (totalWidth);
					float y = Mathf.Floor(triI / (totalWidth)) / (totalHeight);
					
					Vector3 centerPos = new Vector3((x*2)-1.0f, (y*2)-1.0f, 1);
					
					// All three corners share one position; only uv1 tells them apart, while uv2
					// carries the cell coordinate.
					v[i3 + 0] = centerPos;
					v[i3 + 1] = centerPos;
					v[i3 + 2] = centerPos;
						
					uv1[i3 + 0] = new Vector2(0, 0);
					uv1[i3 + 1] = new Vector2(1, 0);	
					uv1[i3 + 2] = new Vector2(0, 1);

					uv2[i3 + 0] = new Vector2(x,y);
					uv2[i3 + 1] = new Vector2(x,y);	
					uv2[i3 + 2] = new Vector2(x,y);
					
					tri[i3 + 0] = i3+0;
					tri[i3 + 1] = i3+1;
					tri[i3 + 2] = i3+2;
				}
				
				m.vertices = v;
				m.triangles = tri;
				m.uv = uv1;
				m.uv2 = uv2;
				
				return m;
			}
			
		}
