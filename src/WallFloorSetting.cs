/*
 * Arranges a grid of sprite tiles under this object and restyles them. Awake fills two parallel
 * lists, so trfTileList[i] is always the transform of sprendTileList[i]. It either instantiates
 * prfTile for the grid cells (bBatchDynamic) or takes the SpriteRenderers already under this
 * object. SetPattern swaps every tile's sprite and lays the tiles out again cell by cell, stepping
 * by the sprite's world size and skipping cells outside the limits. ChangeColor tints tiles and
 * background. Awake must run first, since it creates the lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WallFloorSetting : MonoBehaviour {	
	public enum WallFloorType
	{
		Floor,
		WallLeft,
		WallRight
	}
	
	public bool bBatchDynamic = false;
	public bool bCheckPosition = false;
	public int iOrderLayer = 0;
	public WallFloorType wallFloorType = WallFloorType.Floor;
	public GameObject prfTile;
	public Sprite sprBase;
	/// <summary>
	/// Step direction per axis is -1, 0 or 1 times the sprite size; 0 puts every column (or row) at
	/// the same coordinate.
	/// </summary>
	[Range(-1, 1)] public int iPosX = 1;
	[Range(-1, 1)] public int iPosY = 1;
	[Range(1, 30)] public int sizeWidth = 1;
	[Range(1, 30)] public int sizeHeight = 1;
	/// <summary>
	/// These bounds are compared with world-space tile positions, not local ones; with all four at
	/// 0 only a position exactly at the world origin passes.
	/// </summary>
	public float fLeftLimit = 0f;
	public float fRightLimit = 0f;
	public float fTopLimit = 0f;
	public float fBotLimit = 0f;
	/// <summary>Recorder for self transform</summary>
	protected Transform				trfSelf;
	protected List<Transform>		trfTileList;
	protected List<SpriteRenderer>	sprendTileList;
	public SpriteRenderer sprendBG;
	
	void Awake()
	{
		trfSelf 		= GetComponent<Transform>();
		trfTileList 	= new List<Transform>();
		sprendTileList 	= new List<SpriteRenderer>();
		if(sprendBG != null)
		{
			// The background sorts one below the tiles so they draw over it.
			sprendBG.sortingOrder = (iOrderLayer - 1);
		}
		if(bBatchDynamic)
		{
			#region Instantiant Sprite Tile
			int iTileIndex = 0;
			int iHeightCtr = 0;
			// Without sprBase and bCheckPosition the cell size stays 0 and no position is set
			// below, so every tile stays at local zero until SetPattern lays them out.
			float fBaseWidth = 0f;
			float fBaseHeight = 0f;
			if(sprBase != null && bCheckPosition)
			{
				fBaseWidth = sprBase.bounds.size.x;
				fBaseHeight = sprBase.bounds.size.y;
			}
			float fDefaultPosX = 0f;
			float fDefaultPosY = 0f;
			// Start offset: for a sprite 2 wide, iPosX = -1 starts x at -2 and steps to -4, -6,
			// while iPosX = 1 starts at 0 and steps to 2, 4. iPosY = 1 starts y one cell up.
			if(iPosX < 0)
			{
				fDefaultPosX -= fBaseWidth;
			}
			if(iPosY > 0)
			{
				fDefaultPosY += fBaseHeight;
			}
			float fPosX = fDefaultPosX;
			float fPosY = fDefaultPosY;
			
			// Skipped cells also advance iTileCount, so a 2x2 grid whose first cell is out of
			// bounds creates only three tiles.
			int iTileCountTotal = (sizeWidth * sizeHeight);
			int iTileCount = 0;
			int iTileRecIndex = 0;
			while(iTileCount < iTileCountTotal && iHeightCtr < sizeHeight)
			{
				// Instantiate game object (are you kiddin me?)
				GameObject go = Instantiate(prfTile);
				trfTileList.Add(go.GetComponent<Transform>());
				sprendTileList.Add(go.GetComponent<SpriteRenderer>());
				sprendTileList[iTileRecIndex].sortingOrder = iOrderLayer;
				
				// Initial transformation
				trfTileList[iTileRecIndex].SetParent(trfSelf);
				trfTileList[iTileRecIndex].localScale 	= Vector3.one;
				trfTileList[iTileRecIndex].localPosition= Vector3.zero;
				trfTileList[iTileRecIndex].localRotation= Quaternion.identity;
				
				// Check local position valid or not
				if(sprBase != null && bCheckPosition)
				{
					Vector3 v3Position = trfSelf.TransformPoint(new Vector3(fPosX, fPosY, 0));
					if(v3Position.x > fRightLimit || v3Position.x < fLeftLimit || v3Position.y > fTopLimit || v3Position.y < fBotLimit)
					{
						// Advances cell by cell, wrapping rows, until a cell falls inside the
						// limits or the grid is used up.
						while(iTileCount < iTileCountTotal && iHeightCtr < sizeHeight && (v3Position.x > fRightLimit || v3Position.x < fLeftLimit || v3Position.y > fTopLimit || v3Position.y < fBotLimit))
						{
							iTileIndex++;
							fPosX += fBaseWidth * iPosX;
							if(iTileIndex >= sizeWidth)
							{
								iTileIndex = 0;
								iHeightCtr++;
								fPosX = fDefaultPosX;
								fPosY += fBaseHeight * iPosY;
							}
							iTileCount++;
							v3Position = trfSelf.TransformPoint(new Vector3(fPosX, fPosY, 0));
						}
					}
					trfTileList[iTileRecIndex].position = v3Position;
					// As in SetPattern, a tile left over once skipped cells exhaust the grid is hidden.
					trfTileList[iTileRecIndex].gameObject.SetActive(iHeightCtr < sizeHeight);
					iTileIndex++;
					fPosX += fBaseWidth * iPosX;
					if(iTileIndex >= sizeWidth)
					{
						iTileIndex = 0;
						iHeightCtr++;
						fPosX = fDefaultPosX;
						fPosY += fBaseHeight * iPosY;
					}
				}
				
				iTileCount++;
				iTileRecIndex++;
			}
			#endregion
		}
		else
		{
			// This also picks up a renderer on this object itself and sprendBG if it is among
			// them, so the loop overrides the background order set above.
			sprendTileList.AddRange(GetComponentsInChildren<SpriteRenderer>());
			for(int i = 0; i < sprendTileList.Count; i++)
			{
				trfTileList.Add(sprendTileList[i].GetComponent<Transform>());
				sprendTileList[i].sortingOrder = iOrderLayer;
			}
		}
	}
	
	/// <summary>
	/// This function totally designed for Floor or wall, because our Floor or wall sprite is sequence.
	/// Please customize this function upon your real condition.
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetPattern(int index)
	{
		// Loads the sprite from Resources by a path built from the tile type and index, with Floor
		// using a different path set from the walls. A missing sprite or a non-dynamic layout
		// returns with tiles unchanged.
		Sprite sprt;
		switch(wallFloorType)
		{
		case WallFloorType.Floor:
			sprt = Resources.Load<Sprite>(Singleton<StringCombineMgr>.Instance.CombineToolPath(13, index));
			break;
		case WallFloorType.WallLeft:
		case WallFloorType.WallRight:
		default:
			sprt = Resources.Load<Sprite>(Singleton<StringCombineMgr>.Instance.CombineToolPath(8, index));
			break;
		}
		if(sprt == null)
		{
			return;
		}
		if(!bBatchDynamic)
		{
			return;
		}
		int iTileIndex 		= 0;
		int iHeightCtr 		= 0;
		// Cells are sized from the loaded sprite, so the layout follows its size rather than
		// sprBase.
		float fBaseWidth 	= sprt.bounds.size.x;
		float fBaseHeight 	= sprt.bounds.size.y;
		float fDefaultPosX = 0f;
		float fDefaultPosY = 0f;
		if(iPosX < 0)
		{
			fDefaultPosX -= fBaseWidth;
		}
		if(iPosY > 0)
		{
			fDefaultPosY += fBaseHeight;
		}
		float fPosX 		= fDefaultPosX;
		float fPosY 		= fDefaultPosY;
		
		for(int i = 0; i < sprendTileList.Count; i++)
		{
			sprendTileList[i].sprite = sprt;
			
			// Unlike Awake, the position is applied even with bCheckPosition off, tiling from the
			// start offset.
			Vector3 v3Position = trfSelf.TransformPoint(new Vector3(fPosX, fPosY, 0));
			if(bCheckPosition)
			{
				if(v3Position.x > fRightLimit || v3Position.x < fLeftLimit || v3Position.y > fTopLimit || v3Position.y < fBotLimit)
				{
					// Skipped cells are consumed here, so later tiles take the next in-bounds
					// cells rather than positions matching their index.
					while(iHeightCtr < sizeHeight && (v3Position.x > fRightLimit || v3Position.x < fLeftLimit || v3Position.y > fTopLimit || v3Position.y < fBotLimit))
					{
						iTileIndex++;
						fPosX += fBaseWidth * iPosX;
						if(iTileIndex >= sizeWidth)
						{
							iTileIndex = 0;
							iHeightCtr++;
							fPosX = fDefaultPosX;
							fPosY += fBaseHeight * iPosY;
						}
						v3Position = trfSelf.TransformPoint(new Vector3(fPosX, fPosY, 0));
					}
				}
			}
			trfTileList[i].position = v3Position;
			// Tiles past the last row are hidden, and a previously hidden tile that now fits is
			// shown again.
			trfTileList[i].gameObject.SetActive(iHeightCtr < sizeHeight);
			
			iTileIndex++;
			fPosX += fBaseWidth * iPosX;
			if(iTileIndex >= sizeWidth)
			{
				iTileIndex = 0;
				iHeightCtr++;
				fPosX = fDefaultPosX;
				fPosY += fBaseHeight * iPosY;
			}
		}
	}
	
	/// <summary>
	/// Same layout as SetPattern(int), using the given sprite and its size instead of one loaded
	/// from Resources.
	/// </summary>
	public void SetPattern(Sprite spr)
	{
		if(spr == null)
		{
			return;
		}
		if(!bBatchDynamic)
		{
			return;
		}
		int iTileIndex 		= 0;
		int iHeightCtr 		= 0;
		float fBaseWidth 	= spr.bounds.size.x;
		float fBaseHeight 	= spr.bounds.size.y;
		float fDefaultPosX 	= 0f;
		float fDefaultPosY 	= 0f;
		if(iPosX < 0)
		{
			fDefaultPosX -= fBaseWidth;
		}
		if(iPosY > 0)
		{
			fDefaultPosY += fBaseHeight;
		}
		float fPosX 		= fDefaultPosX;
		float fPosY 		= fDefaultPosY;
		
		for(int i = 0; i < sprendTileList.Count; i++)
		{
			sprendTileList[i].sprite = spr;
			
			Vector3 v3Position = trfSelf.TransformPoint(new Vector3(fPosX, fPosY, 0));
			if(bCheckPosition)
			{
				if(v3Position.x > fRightLimit || v3Position.x < fLeftLimit || v3Position.y > fTopLimit || v3Position.y < fBotLimit)
				{
					while(iHeightCtr < sizeHeight && (v3Position.x > fRightLimit || v3Position.x < fLeftLimit || v3Position.y > fTopLimit || v3Position.y < fBotLimit))
					{
						iTileIndex++;
						fPosX += fBaseWidth * iPosX;
						if(iTileIndex >= sizeWidth)
						{
							iTileIndex = 0;
							iHeightCtr++;
							fPosX = fDefaultPosX;
							fPosY += fBaseHeight * iPosY;
						}
						v3Position = trfSelf.TransformPoint(new Vector3(fPosX, fPosY, 0));
					}
				}
			}
			trfTileList[i].position = v3Position;
			trfTileList[i].gameObject.SetActive(iHeightCtr < sizeHeight);
			
			iTileIndex++;
			fPosX += fBaseWidth * iPosX;
			if(iTileIndex >= sizeWidth)
			{
				iTileIndex = 0;
				iHeightCtr++;
				fPosX = fDefaultPosX;
				fPosY += fBaseHeight * iPosY;
			}
		}
	}
	
	/// <summary>
	/// Picks tile and background colours from the Global tables for this tile type. The index must
	/// be valid for those tables, and sprendBG must be assigned, because it is used here without
	/// the null check Awake makes.
	/// </summary>
	public void ChangeColor(int index)
	{
		Color clr = Color.white;
		Color clrBG = Color.white;
		switch(wallFloorType)
		{
		case WallFloorType.Floor:
			clr 	= Global.AR_CLR_Floor[index];
			clrBG	= Global.AR_CLR_FloorBG[index];
			break;
		case WallFloorType.WallLeft:
			clr 	= Global.AR_CLR_WallLeft[index];
			clrBG	= Global.AR_CLR_WallLeftBG[index];
			break;
		case WallFloorType.WallRight:
			clr 	= Global.AR_CLR_WallRight[index];
			clrBG	= Global.AR_CLR_WallRightBG[index];
			break;
		default:
			clr 	= Global.AR_CLR_Floor[index];
			clrBG	= Global.AR_CLR_FloorBG[index];
			break;
		}
		
		sprendBG.color = clrBG;
		for(int i = 0; i < sprendTileList.Count; i++)
		{
			sprendTileList[i].color = clr;
		}
	}
	
	public void ChangeColor(Color clrbg, Color clr)
	{
		sprendBG.color = clrbg;
		for(int i = 0; i < sprendTileList.Count; i++)
		{
			sprendTileList[i].color = clr;
		}
	}
}
