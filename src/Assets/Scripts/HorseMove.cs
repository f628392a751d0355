/*
 * Moves the object step by step onto a nearby "Soldiers"-tagged object, using
 * G3PushGlobal.all_boxs as a shared position lookup. When Update finds no queued actions,
 * JudgeMove checks pairs of allowed and blocking offsets against that lookup. On a match it queues
 * three translations: sideways +1.5 in x, the allowed offset, then −1.5 back. Each queued action
 * plays over FREQUENCY frames. GetAllBoxs fills the lookup in Start and again each time a move is
 * queued.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HorseMove : MonoBehaviour {
    /// <summary>
    /// Each action is split into this many equal per-frame steps; for example, an offset of (3,0,0)
    /// moves 0.3 per frame over 10 frames.
    /// </summary>
    private const int FREQUENCY = 10;//动作执行频率
    private const int TRANSLATE = 0;//动作执行轨迹
    private const int ROTATE = 1;
    public Vector3[] allow_offset;
    public Vector3[] forbid_offset;
    private Transform enemy;
    /// <summary>
    /// Only the head action runs, and the next one starts on the frame after it finishes.
    /// </summary>
    Queue<action> action_list = new Queue<action>();
	// Use this for initialization
	void Start () {
		GetAllBoxs();
	}

    // Update is called once per frame
    void Update() {
        // While any action is queued, JudgeMove is skipped, so no new move can start in the middle
        // of a move.
        if(action_list.Count != 0) 
        {
            action_list.Peek().execute(transform);
            //去掉执行完的动作
            if(action_list.Peek().undo_times == 0)
            { 
                action_list.Dequeue();
                //已经跳到了最远处， 应该在此时不显示敌人
                if(action_list.Count == 1 && enemy !=null)
                {
                    enemy.gameObject.SetActive(false);
                }
                
            }

            return;
        }

        //检测周围物体
        JudgeMove();

    }

    private void JudgeMove()
    {
        // Offsets are paired by index, and extra entries in the longer array are ignored.
        for(int i = 0; i < allow_offset.Length && i < forbid_offset.Length; ++i)
        {
            Transform cat_dest = FindTransformWithPos(transform.position + allow_offset[i]);
            Transform forbid_dest = FindTransformWithPos(transform.position + forbid_offset[i]);
            if (cat_dest != null && cat_dest.tag.Equals("Soldiers"))
            {
                // A zero forbid offset forces the move whatever stands at the forbid position.
                if(forbid_dest == null || forbid_offset[i].Equals(new Vector3(0, 0, 0)))//新加了判断条件，强制执行移动命令
                {
                    enemy = cat_dest;
                    //错后移动1.5 步
                    action new_action = new action(TRANSLATE, new Vector3(1.5f, 0.0f, 0.0f));
                    action_list.Enqueue(new_action);
                    new_action = new action(TRANSLATE, this.allow_offset[i]);
                    action_list.Enqueue(new_action);
                    //敌人所走的路和猫相同，只不过是提前1.5步，故后退1.5 步
                    new_action = new action(TRANSLATE, new Vector3(-1.5f, 0.0f, 0.0f));
                    action_list.Enqueue(new_action);
                    // The lookup is rebuilt when the move is queued, before it plays out.
                    GetAllBoxs();
                    return;
                }
            }
        }
    }

    private void GetAllBoxs()
    {
        //找出所有可能遇到的节点
        string[] tag_names = { "UnWalkableBox", "Box", "Box1", "Box2", "PushBoxs" };
        int start_index = 0;
        int cnt_length = 0;
        // The first pass only counts transforms so that the array can be sized exactly.
        // GetComponentsInChildren also returns the tagged object's own transform.
        for (int i = 0; i < tag_names.Length; i++)
        {
            GameObject target_obj = GameObject.FindWithTag(tag_names[i]);
            Transform[] targets = target_obj.GetComponentsInChildren<Transform>();
            cnt_length += targets.Length;
        }
        G3PushGlobal.all_boxs = new Transform[cnt_length];
        for (int i = 0; i < tag_names.Length; i++)
        {
            GameObject target_obj = GameObject.FindWithTag(tag_names[i]);
            Transform[] targets = target_obj.GetComponentsInChildren<Transform>();
            for (int j = 0; j < targets.Length; j++)
            {
                G3PushGlobal.all_boxs[j + start_index] = targets[j];
            }
            // Each tag's transforms fill the next block of the array, starting at start_index.
            start_index += targets.Length;

        }
    }
    private Transform FindTransformWithPos(Vector3 pos)
    {
        //寻找pos是否有障碍物
        for (int i = 0; i < G3PushGlobal.all_boxs.Length; i++)
        {
            // A position matches within 0.1 units. Inactive matches are skipped, so a later active
            // object at the same spot can still be returned.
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
    /// <summary>
    /// 动作
    /// </summary>
    public class action
    {
        int type = 0;
        /// <summary>
        /// Holds the offset for TRANSLATE; otherwise Rotate uses it as the rotation axis.
        /// </summary>
        Vector3 step_or_center;
        /// <summary>
        /// Counts the frames left; Update dequeues the action when this reaches 0.
        /// </summary>
        public int undo_times = 0;
        float angle = 0;
        public action(int type, Vector3 offset)
        {
            this.type = type;
            this.step_or_center = offset;
            this.undo_times = FREQUENCY;
            angle = 0;
        }
        //中点和角度(后两者需要同时提供,目前旋转还没用到)
        public action(int type, Vector3 center, float angle)
        {
            this.type = type;
            this.step_or_center = center;
            this.undo_times = FREQUENCY;
            this.angle = angle;
        }

        //通过动作和猫的位置，执行动作
        public void execute(Transform hero)
        {
            undo_times--;
            if(type == TRANSLATE)
            {
                // After FREQUENCY calls, the full offset has been applied in world space.
                hero.Translate(step_or_center / FREQUENCY, Space.World);
            }
            else
            {
                hero.Rotate(step_or_center, angle / FREQUENCY, Space.World);
            }
        }
    }

	
}
