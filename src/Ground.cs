/*
 * Scrolls the ground with two copies of a tile set side by side at the bottom of the view. Each
 * frame both copies move by PlayerControl.speed, and a tile that has fully left the screen jumps
 * to the right of the other.
 */
using UnityEngine;

//地形控制
public class Ground : MonoBehaviour {

	public GameObject tilePrefab;
	private float bottomY;
	private float leftX;
	private float topY;
	private float rightX;
	private float groundTileW;
	private float groundTileH;
	private GameObject block1;
	private GameObject block2;

	private void Start(){
		float distance = transform.position.z - Camera.main.transform.position.z;//将z坐标转化为世界坐标系
		leftX = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,distance)).x;
		rightX = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).x;
		topY = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,-distance)).y;
		bottomY = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).y;
		
		groundTileW = tilePrefab.renderer.bounds.size.x;//地形的宽度
		groundTileH = tilePrefab.renderer.bounds.size.y;//地形的高度
		// block1's center starts on the left edge, so half of it begins off screen; the centers
		// are one tile width apart.
		block1 = Instantiate(tilePrefab,new Vector3(leftX,bottomY + groundTileH/2,0), Quaternion.identity) as GameObject;//预制件实例化
		block2 = Instantiate(tilePrefab,new Vector3(block1.transform.position.x + groundTileW,bottomY + groundTileH/2, 0), Quaternion.identity) as GameObject;//预制件实例化
	}
	
	void Update(){//每帧都执行的方法
		//地形的实时移动变化
		Vector3 ver3 = new Vector3(1, 0, 0);
		// A negative speed moves the tiles left. Translate works in local space, which matches
		// world space here because the tiles were made with identity rotation.
		block1.transform.Translate (ver3 * PlayerControl.speed * Time.deltaTime);
		block2.transform.Translate (ver3 * PlayerControl.speed * Time.deltaTime);
			
		// Recycles once the right edge (center plus half width) passes leftX. With width 20 and
		// leftX -10, block1 jumps to block2's x plus 20 once its x drops below -20. Two tiles
		// cover the view only if it is no wider than one tile.
		if(block1.transform.position.x+groundTileW / 2<leftX)
		{
			block1.transform.position = new Vector3 (block2.transform.position.x + groundTileW, block1.transform.position.y, 0);
		}
		if(block2.transform.position.x+groundTileW/2 <leftX)
		{
			block2.transform.position = new Vector3 (block1.transform.position.x + groundTileW, block2.transform.position.y,0);
		}
	}
}
