/*
 * When Space is pressed, fires the bullet prefab from trans at most once every fireTime seconds,
 * and only while Global.BulletNum is positive. The text field keeps showing that count.
 */
using UnityEngine;
using UnityEngine.UI;

public class sendBullet : MonoBehaviour {
	public GameObject bullet;//弹药对象
	public float fireTime = 0.3f;//发射弹药的时间间隔
	public float speed = 10.0f;//弹药的速度
	public float nextTime = 0.0f;//下一枚可以被发射出的弹药时间
	public Transform trans;//炮筒位置
    public Text text;
    public GameObject effect;

    // Use this for initialization
    void Start () {
        text.text = string.Empty+Global.BulletNum;
	}
    
	// Update is called once per frame
	void Update () {
        text.text = string.Empty+Global.BulletNum;

        // Example: a shot at 5.0 s with fireTime 0.3 blocks further shots until after 5.3 s.
        if (Input.GetKeyDown(KeyCode.Space) && nextTime < Time.time && Global.BulletNum >0) {
            nextTime = Time.time + fireTime;//计算下一枚弹药的发射时间
            GameObject goAmmo = Instantiate(bullet, trans.position, trans.rotation);
            Rigidbody rg = goAmmo.GetComponent<Rigidbody>();
            // The prefab must carry a Rigidbody; the bullet travels along the barrel's forward
            // axis.
            rg.velocity = trans.forward * speed;
        
            Global.BulletNum--;
            text.text =string.Empty+ Global.BulletNum;

            Instantiate(effect, trans.position, trans.rotation);

        }
	
	}
}
