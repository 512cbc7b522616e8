/*
 * Records a flight path: the object flies forward each frame, steered by the four direction flags.
 * Once per second it drops a named point prefab under pathPointRoot and stores its transform in
 * arr. Setting setArray copies the collected points into path.pathNode once.
 */
using UnityEngine;

[System.Serializable]
public class MakePath : MonoBehaviour
{
	public bool dontMove = false;

	public Path path;

	public Transform pathPointRoot;
	public GameObject pathPoint_Prefab;
	public GameObject other_Prefab;
	public string pathPointName;

	int index = 0;

	public float rotateAngle = 1;
	public bool left = false;
	public bool right = false;
	public bool up = false;
	public bool down = false;

	public UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
	public bool setArray = false;

	public void Start()
	{
		//脱离父级
		pathPointRoot.transform.parent = null;
		// The first point drops after 1 second, then one every second; at the forward speed of 69
		// units per second, points on a straight run end up about 69 units apart.
		InvokeRepeating("SetPathPoint", 1, 1);
	}

	public void SetPathPoint()
	{
		//实例化路线点
		GameObject go = (GameObject)Object.Instantiate(pathPoint_Prefab, transform.position, transform.rotation);
		//命名路线点
		go.name = pathPointName + index;
		//路线点父级等于自己
		go.transform.parent = pathPointRoot;
		//将路线点添加到模型点数组内
		arr.Add(go.transform);
		//路线点下标自加1
		index++;
	}

	public void Update()
	{
		if(! dontMove)
		{
			if(left)
			{
				//自身延Y轴左旋转
				transform.Rotate(Vector3.down * Time.deltaTime * rotateAngle);
			}
			
			if(right)
			{
				//自身延Y轴右旋转
				transform.Rotate(Vector3.up * Time.deltaTime * rotateAngle);
			}
			
			if(up)
			{
				//自身延X轴上旋转
				transform.Rotate(Vector3.left * Time.deltaTime * rotateAngle);
			}
			
			if(down)
			{
				//自身延X轴下旋转
				transform.Rotate(Vector3.right * Time.deltaTime * rotateAngle);
			}
			
			//自身前进
			transform.Translate(Vector3.forward * Time.deltaTime * 69);
		}
		
		if(setArray)
		{
			setArray = false;
			
			// setArray is cleared first, so each request copies once.
			Transform[] transformArr = (Transform[])arr.ToBuiltin(typeof(Transform));
			path.pathNode = transformArr;
		}
	}
}
