/*
 * Shows one tile of a sprite sheet on the object's mesh: at start it shrinks the mesh UVs to one
 * tile, shifts them to the tile picked by SpriteIndex, writes them back once and then removes this
 * component.
 */
using UnityEngine;

public class MaterialUVSetter : MonoBehaviour {

    public int TileCountX = 5;
    public int TileCountY = 5;

    public int SpriteIndex = 0;
    Mesh mMeshOfFilter;

    Vector2[] mUVs;
    Vector2[] mOriginalUVs;
    Vector2 OffsetOfTile;
	
	void Start () {

        OffsetOfTile = new Vector2(1.0f / TileCountX, 1.0f / TileCountY);

        mMeshOfFilter = GetComponent<MeshFilter>().mesh;

        mOriginalUVs = new Vector2[mMeshOfFilter.uv.Length];

        // copy
        mMeshOfFilter.uv.CopyTo(mOriginalUVs, 0);

        for (int i = 0; i < mMeshOfFilter.uv.Length; i++)
        {
            // Each axis is scaled by its own tile count; UV 1 becomes 0.2 with 5 tiles.
            mOriginalUVs[i].x = mMeshOfFilter.uv[i].x / TileCountX;
            mOriginalUVs[i].y = mMeshOfFilter.uv[i].y / TileCountY;
        }


        mUVs = new Vector2[mMeshOfFilter.uv.Length];

        SetUV();

        Destroy(this);
    }


    void SetUV()
    {
        int i = SpriteIndex + TileCountX;

        float fOffsetHorz = (i % TileCountX) * OffsetOfTile.x;
        // Tiles are counted from the top row, left to right; with 5×5 tiles, SpriteIndex 6 gives i
        // 11, a horizontal offset of 0.2 and a vertical offset of 1 − 2×0.2 = 0.6.
        float fOffsetVert = 1 - (i / TileCountX) * OffsetOfTile.y;

        for (int j = 0; j<mMeshOfFilter.uv.Length; j++)
        {
            // uv 좌표 오프셋 이동
            mUVs[j].x = mOriginalUVs[j].x + fOffsetHorz;
            mUVs[j].y = mOriginalUVs[j].y + fOffsetVert;
        }

        mMeshOfFilter.uv = mUVs;


    }
}
