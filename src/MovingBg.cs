/*
 * Scrolls a background strip of five copies of a tile, laid edge to edge from the left viewport
 * edge with centers a quarter tile height above the bottom edge. Each frame all five move by
 * PlayerControl.speed. A tile that has passed fully off the left edge then moves to one tile width
 * right of its predecessor, with block1 following block5, so the five cycle as a ring.
 */
using UnityEngine;

//背景控制>地形控制
public class MovingBg : MonoBehaviour {

	public GameObject tilePrefab;
	private float bottomY;
	private float leftX;
	private float topY;
	private float rightX;
	private float groundTileW;
	private float groundTileH;
	private GameObject block1;
	private GameObject block2;
	private GameObject block3;
	private GameObject block4;
	private GameObject block5;

	private void Start(){
		float distance = transform.position.z - Camera.main.transform.position.z;//将z坐标转化为世界坐标系
		leftX = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,distance)).x;
		rightX = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).x;
		topY = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,-distance)).y;
		bottomY = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).y;
		groundTileW = tilePrefab.renderer.bounds.size.x;//地形的宽度
		groundTileH = tilePrefab.renderer.bounds.size.y;//地形的高度
		// Centers are one width apart: with width 10 and leftX -8 they start at -8, 2, 12, 22 and
		// 32.
		block1 = Instantiate(tilePrefab,new Vector3(leftX,bottomY + groundTileH/4,0), Quaternion.identity) as GameObject;//预制件实例化
		block2 = Instantiate(tilePrefab,new Vector3(block1.transform.position.x + groundTileW,bottomY + groundTileH/4, 0), Quaternion.identity) as GameObject;//预制件实例化
		block3 = Instantiate(tilePrefab,new Vector3(block2.transform.position.x + groundTileW,bottomY + groundTileH/4, 0), Quaternion.identity) as GameObject;//预制件实例化
		block4 = Instantiate(tilePrefab,new Vector3(block3.transform.position.x + groundTileW,bottomY + groundTileH/4, 0), Quaternion.identity) as GameObject;//预制件实例化
		block5 = Instantiate(tilePrefab,new Vector3(block4.transform.position.x + groundTileW,bottomY + groundTileH/4, 0), Quaternion.identity) as GameObject;//预制件实例化
	}
	
	void Update(){//每帧都执行的方法
		//地形的实时移动变化
		Vector3 ver3 = new Vector3(1, 0, 0);
		// All five move before any recycle check, so a recycled tile is placed against its
		// neighbour's position after this frame's move, and the spacing stays one width.
		block1.transform.Translate (ver3 * PlayerControl.speed * Time.deltaTime);
		block2.transform.Translate (ver3 * PlayerControl.speed * Time.deltaTime);
		block3.transform.Translate (ver3 * PlayerControl.speed * Time.deltaTime);
		block4.transform.Translate (ver3 * PlayerControl.speed * Time.deltaTime);
		block5.transform.Translate (ver3 * PlayerControl.speed * Time.deltaTime);
		
		//超边界回复到起始位置,并向前移动到最后一个
		if(block1.transform.position.x+groundTileW / 2<leftX)
		{
			// block1 goes behind block5, which is the rightmost tile when block1 leaves, because
			// tiles leave the screen in index order. Five tiles cover a view up to four tile
			// widths wide.
			block1.transform.position = new Vector3 (block5.transform.position.x + groundTileW, block1.transform.position.y, 0);
		}
		// The test is the same for every tile: right edge left of leftX. With width 10 and leftX
		// -8, a tile leaves once its center drops below -13.
		if(block2.transform.position.x+groundTileW/2 <leftX)
		{
			block2.transform.position = new Vector3 (block1.transform.position.x + groundTileW, block2.transform.position.y,0);
		}
		if(block3.transform.position.x+groundTileW/2 <leftX)
		{
			block3.transform.position = new Vector3 (block2.transform.position.x + groundTileW, block3.transform.position.y,0);
		}
		if(block4.transform.position.x+groundTileW/2 <leftX)
		{
			block4.transform.position = new Vector3 (block3.transform.position.x + groundTileW, block4.transform.position.y,0);
		}
		if(block5.transform.position.x+groundTileW/2 <leftX)
		{
			block5.transform.position = new Vector3 (block4.transform.position.x + groundTileW, block5.transform.position.y,0);
		}
	}
}
