/*
 * Lets the hero push a stack of two boxes one grid unit along x or z with W, S, A or D, keeping
 * the upper one on top. Start fills the shared G3PushGlobal.all_boxs array, and Update requires
 * the hero to be level with this lower box and next to it. PushMove checks for support under the
 * destination and free cells for both boxes before moving them. It then shifts the box above
 * together with this one and sets Global.hero_state to Global.Push.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class G3PushTwoBox : MonoBehaviour {
    public GameObject hero;
    private Vector3 heroTransform;
    private Vector3 cubeTransform;
    private Vector3 move;
    void Start () {
        if (hero == null)
        {
            hero = GameObject.FindGameObjectWithTag("Hero");
        }
        GetAllBoxs();
    }
    void Update () {
        // Measured against this lower box; a hero more than 0.9 units off in y cannot push the
        // stack.
        if(Mathf.Abs(hero.transform.position.y - this.transform.position.y) > 0.9)
        {
            return;
        }

        if(Input.GetKeyDown(KeyCode.W))
        {
            heroTransform = hero.transform.position;
            cubeTransform = this.transform.position;
            if (heroTransform.x - cubeTransform.x > 0.5F && heroTransform.x - cubeTransform.x < 1.5F && Mathf.Abs(heroTransform.z - cubeTransform.z) <0.1f)
            {
                // The -1 in y makes PushMove look for support under the destination; flag 0 means
                // an x move.
                PushMove(new Vector3(-1, -1 ,0),0);
            }

        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            heroTransform = hero.transform.position;
            cubeTransform = this.transform.position;

            if (heroTransform.x - cubeTransform.x < -0.5F && heroTransform.x - cubeTransform.x > -1.5F && Mathf.Abs(heroTransform.z - cubeTransform.z) < 0.1f)
            {
                PushMove(new Vector3(1, -1, 0),0);
            }

        }
        
        if (Input.GetKeyDown(KeyCode.A))
        {
            heroTransform = hero.transform.position;
            cubeTransform = this.transform.position;
            if (heroTransform.z - cubeTransform.z > 0.5F && heroTransform.z - cubeTransform.z < 1.5F && Mathf.Abs(heroTransform.x - cubeTransform.x) < 0.1f)
            {
                PushMove(new Vector3(0, -1, -1),1);
            }

        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            heroTransform = hero.transform.position;
            cubeTransform = this.transform.position;
            if (heroTransform.z - cubeTransform.z < -0.5F && heroTransform.z - cubeTransform.z > -1.5F && Mathf.Abs(heroTransform.x - cubeTransform.x) < 0.1f)
            {
                PushMove(new Vector3(0, -1, 1),1);
            }

        }
    }

    void PushMove(Vector3 vec,int flag)
    {
        Vector3 pos1 =this.transform.position + vec; //第二个箱子要到达的地方
        Transform trans1 = FindTransformWithPos(pos1);
        Vector3 pos2 = this.transform.position + new Vector3(vec.x,0,vec.z);
        Transform trans2 = FindTransformWithPos(pos2);
        // pos3 is the cell the upper box would enter, one unit above pos2.
        Vector3 pos3 = pos2 + new Vector3(0, 1, 0);
        Transform trans3 = FindTransformWithPos(pos3);
        // A push needs a non-UnWalkableBox support under the destination and both destination
        // cells empty; e.g. a box at (2,1,0) pushed by W checks (1,0,0), (1,1,0) and (1,2,0).
        if (trans1 != null && !trans1.tag.Equals("UnWalkableBox") && trans2 == null&&trans3==null)
        {
            if(flag == 0)
            {
                move = new Vector3(vec.x,0,0); 
            }
            else
            {
                move = new Vector3(0,0,vec.z);

            }

            // This step requires an active listed object exactly one unit above this box, which
            // becomes the upper box of the pair.
            Transform t = FindTransformWithPos(this.transform.position + new Vector3(0, 1, 0));
            // Both boxes move by the same step, so the stack stays aligned after the push.
            t.Translate(move, Space.World);
            transform.Translate(move, Space.World);
            Global.hero_state = Global.Push;


        }
    }

    private void GetAllBoxs()
    {
        //找出所有可能遇到的节点
        string[] tag_names = { "UnWalkableBox", "Box", "Box1","Box2", "PushBoxs" };
        int start_index = 0;
        int cnt_length = 0;
        for (int i = 0; i < tag_names.Length; i++)
        {
            GameObject target_obj = GameObject.FindWithTag(tag_names[i]);
            Transform[] targets = target_obj.GetComponentsInChildren<Transform>();
            cnt_length += targets.Length;
        }
        // Each of the five tags must exist in the scene; the first pass's count sizes the array
        // that the second pass fills group by group.
        G3PushGlobal.all_boxs = new Transform[cnt_length];
        for (int i = 0; i < tag_names.Length; i++)
        {
            GameObject target_obj = GameObject.FindWithTag(tag_names[i]);
            Transform[] targets = target_obj.GetComponentsInChildren<Transform>();
            for (int j = 0; j < targets.Length; j++)
            {
                G3PushGlobal.all_boxs[j + start_index] = targets[j];
            }
            start_index += targets.Length;

        }
    }
    private Transform FindTransformWithPos(Vector3 pos)
    {
        //寻找pos是否有障碍物
        for (int i = 0; i < G3PushGlobal.all_boxs.Length; i++)
        {
            // Returns the first active listed transform within 0.1 units, or null; both boxes must
            // be in the list for the stack checks to see them.
            if (Vector3.Distance(pos, G3PushGlobal.all_boxs[i].position) < 0.1)
            {
                if (!G3PushGlobal.all_boxs[i].gameObject.activeSelf)
                {
                    continue;
                }
                return G3PushGlobal.all_boxs[i];
            }
        }
        return null;
    }
}
