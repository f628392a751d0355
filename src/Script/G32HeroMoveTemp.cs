/*
 * Moves the hero one grid cell at a time across a world of unit boxes, letting it walk on top
 * faces and climb onto, or wrap around to, side faces. Update reads W/A/S/D and turns the model
 * with TurnFace. It then queues a one-cell translation when IsWalkable approves the move, or else
 * calls TrySkip, which queues rotations and translations that carry the hero onto a wall or around
 * an edge. Queued action objects play one at a time over FREQUENCY frames each; meanwhile the
 * rigidbody is kinematic and input is ignored. head_toward and face_toward are the state every
 * method reads, and TrySkip changes them as soon as it queues, before the motion plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

//Hero 控制脚本（先放在这）
public class G32HeroMoveTemp : MonoBehaviour
{
    /// <summary>
    /// Which world axis the hero's head points along. IsWalkable looks for the supporting box one
    /// unit down that axis: at -Y for Y, at -Z for Z, at -X for X.
    /// </summary>
    private const int Y_FORWARD = 0;
    private const int Z_FORWARD = 1;
    private const int X_FORWARD = 2;

    /// <summary>
    /// Facing values 1 to 4. TurnFace relies on them being consecutive, since it turns -90 degrees
    /// per unit of difference.
    /// </summary>
    private const int FRONT = 1;
    private const int LEFT = 2;
    private const int BACK = 3;
    private const int RIGHT = 4;

    /// <summary>
    /// Kinds of queued action: TRANSLATE moves by a world offset, and ROTATE turns about a world
    /// axis.
    /// </summary>
    private const int TRANSLATE = 0;
    private const int ROTATE = 1;

    private const float step_size = 1f;

    /// <summary>
    /// Start resets these to Y_FORWARD and FRONT, replacing the RIGHT initializer.
    /// </summary>
    private int head_toward = 0;    //hero的朝向
    private int face_toward = RIGHT; 

    /// <summary>
    /// Every box transform the hero can stand on or bump into. GetAllBoxs fills it once in Start,
    /// and FindTransformWithPos scans it linearly.
    /// </summary>
    private Transform[] all_boxs;
    private Rigidbody body;

    /// <summary>
    /// Each queued action is spread over this many Update frames, so a 1-unit step moves 0.05 per
    /// frame and a 90-degree turn is 4.5 degrees per frame.
    /// </summary>
    private const int FREQUENCY = 20;
    /// <summary>
    /// Frames of ignored input after a step. The countdown only starts once the queue is empty,
    /// because Update returns earlier while actions remain.
    /// </summary>
    private const int StopFrequency = 5;
    private int NotReceiveCmd = 0;

    /// <summary>
    /// -1 matches no hero state, so JudgeAnimotion plays an animation on the first frame.
    /// </summary>
    private int LastAnimotion = -1;

    /// <summary>
    /// Pending moves, played strictly in order; only the head of the queue advances each frame.
    /// </summary>
    private Queue<action> action_list = new Queue<action>();


    // Start is called before the first frame update
    void Start()
    {
        head_toward = 0;
        face_toward = FRONT;
        // GetAllBoxs must run before AddTags. It looks up the parent by the UnWalkableBox tag, and
        // once AddTags gives that tag to every child, FindWithTag could return any of them.
        GetAllBoxs();
        AddTags();
        body = GetComponent<Rigidbody>();
        // Sets gravity for the whole scene, not just for the hero.
        Physics.gravity = new Vector3(0f, -50f, 0f);
        NotReceiveCmd = 0;
        Global.hero_state = Global.IDLE2;
        LastAnimotion = -1;
    }

    // Update is called once per frame
    void Update()
    {

        // Runs before this frame's state change, so a new hero_state is shown on the following
        // frame.
        JudgeAnimotion();   //判断动画

        if (action_list.Count != 0) {
            // Kinematic while scripted motion plays, so physics and gravity do not push the hero
            // off the grid mid-move.
            body.isKinematic = true;
            action_list.Peek().execute(transform);
            // After an action has run its FREQUENCY frames it is removed, and the next one starts
            // on the following frame.
            if (action_list.Peek().undo_times == 0) {
                action_list.Dequeue();
            }
            Global.hero_state = Global.Walking;
            return;
        }

        body.isKinematic = false;
          
        Global.hero_state = Global.IDLE2;
        
        if (NotReceiveCmd > 0) {
            NotReceiveCmd--;
            return;
        }

        // Each key first turns the model, then picks the world offset for that direction on the
        // current face. For example, on a top face (Y_FORWARD) W gives (-1,0,0), so from (0,1,0)
        // the target is (-1,1,0). The four keys are tested independently within one frame.
        if (Input.GetKeyDown(KeyCode.W)) {
            TurnFace(FRONT);
            Vector3 offset = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD) {
                offset = new Vector3(-step_size, 0, 0);
            } else if (head_toward == X_FORWARD) {
                offset = new Vector3(0, step_size, 0);
            } else if (head_toward == Z_FORWARD) {
                offset = new Vector3(-step_size, 0, 0);
            }
            // A refused move keeps the turn already made. TrySkip then decides whether the hero
            // climbs a wall or wraps around an edge instead.
            if (IsWalkable(transform.position + offset)) {
                action a = new action(TRANSLATE, offset);
                action_list.Enqueue(a);
                NotReceiveCmd = StopFrequency;
            } else {
                TrySkip();
            }
        }

        // S uses the opposite of W's offset on every face.
        if (Input.GetKeyDown(KeyCode.S)) {
            TurnFace(BACK);
            Vector3 offset = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD) {
                offset = new Vector3(step_size, 0, 0);
            } else if (head_toward == X_FORWARD) {
                offset = new Vector3(0, -step_size, 0);
            } else if (head_toward == Z_FORWARD) {
                offset = new Vector3(step_size, 0, 0);
            }
            if (IsWalkable(transform.position + offset)) {
                action a = new action(TRANSLATE, offset);
                action_list.Enqueue(a);
                NotReceiveCmd = StopFrequency;
            } else {
                TrySkip();
            }
        }

        // A and D move along Z on top faces and X faces, but along Y when the head is Z_FORWARD.
        if (Input.GetKeyDown(KeyCode.A)) {
            TurnFace(LEFT);
            Vector3 offset = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD) {
                offset = new Vector3(0, 0, - step_size);
            } else if (head_toward == X_FORWARD) {
                offset = new Vector3(0, 0, - step_size);
            } else if (head_toward == Z_FORWARD) {
                offset = new Vector3(0, step_size, 0);
            }
            if (IsWalkable(transform.position + offset)) {
                action a = new action(TRANSLATE, offset);
                action_list.Enqueue(a);
                NotReceiveCmd = StopFrequency;
            } else {
                TrySkip();
            }
        }

        if (Input.GetKeyDown(KeyCode.D)) {
            TurnFace(RIGHT);
            Vector3 offset = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD) {
                offset = new Vector3(0, 0, step_size);
            } else if (head_toward == X_FORWARD) {
                offset = new Vector3(0, 0, step_size);
            } else if (head_toward == Z_FORWARD) {
                offset = new Vector3(0, -step_size, 0);
            }
            if (IsWalkable(transform.position + offset)) {
                action a = new action(TRANSLATE, offset);
                action_list.Enqueue(a);
                NotReceiveCmd = StopFrequency;
            } else {
                TrySkip();
            }
        }
        
    }

    // 两种情况：①碰壁②悬崖边缘
    void TrySkip() {
        // 碰壁
        if (head_toward == Y_FORWARD) {
            // With the head up, facing FRONT or LEFT, a walkable box directly ahead is a wall, and
            // one 90-degree turn tips the hero onto it. Facing BACK or RIGHT, a missing box under
            // the next cell is an edge, and the hero steps out, rotates and drops one unit to wrap
            // onto the side face.
            if (face_toward == FRONT) {
                Vector3 pos1 = transform.position + new Vector3(-step_size, 0f, 0f);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b != null && ! b.tag.Equals("UnWalkableBox")) {
                    // Gravity is switched off so the hero stays on the side face it turns onto.
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, 0, step_size);
                    // The vector is passed as Transform.Rotate's world axis, so the hero turns
                    // about its own position; -90 over 20 frames is -4.5 degrees per frame.
                    action a = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(a);
                    // State changes when the actions are queued, before they play, so later key
                    // handling already uses the new orientation.
                    face_toward = FRONT;
                    head_toward = X_FORWARD;
                }
            } else if (face_toward == BACK) {
                // Looks one cell back and one cell down, at the box that would support the next
                // cell; if it is missing, this is an edge.
                Vector3 pos1 = transform.position + new Vector3(step_size, -step_size, 0f);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                
                if (b == null) { // 前面的物体现在已经不存在了
                    body.useGravity = false;
                    // Three actions, 60 frames in all: step out past the edge, rotate to face down
                    // the side, then move down one unit onto it.
                    action a = new action(TRANSLATE, new Vector3(step_size, 0, 0));
                    action_list.Enqueue(a);
                    Vector3 Center = new Vector3(0, 0, step_size);
                    a = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(a);
                    a = new action(TRANSLATE, new Vector3(0, -step_size, 0));
                    action_list.Enqueue(a);
                    face_toward = BACK;
                    head_toward = X_FORWARD;
                }
            } else if (face_toward == LEFT) {
                Vector3 pos1 = transform.position + new Vector3(0f, 0f, -step_size);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b != null && ! b.tag.Equals("UnWalkableBox")) {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(step_size, 0, 0);
                    action a = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(a);
                    face_toward = LEFT;
                    head_toward = Z_FORWARD;
                }
            } else if (face_toward == RIGHT) {
                // Same edge wrap as the BACK case, taken along +Z.
                Vector3 pos1 = transform.position + new Vector3(0f, -step_size, step_size);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b == null) { // 前面的物体现在已经不存在了
                    body.useGravity = false;
                    Vector3 Center = new Vector3(step_size, 0, 0);
                    action a = new action(TRANSLATE, new Vector3(0, 0, step_size));
                    action_list.Enqueue(a);
                    a = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(a);
                    a = new action(TRANSLATE, new Vector3(0, -step_size, 0));
                    action_list.Enqueue(a);
                    face_toward = RIGHT;
                    head_toward = Z_FORWARD;
                }
            }
        } else if (head_toward == X_FORWARD) {
            // On a +X side face, moving FRONT goes up. If the corner cell above is empty, the hero
            // wraps over the top edge, and gravity comes back on because it ends on a top face.
            if (face_toward == FRONT) {
                Vector3 pos1 = transform.position + new Vector3(-step_size, step_size, 0f);  // 检查是否存在边角
                Transform b = FindTransformWithPos(pos1);
                if (b == null) { // 已经不存在了
                    action a = new action(TRANSLATE, new Vector3(0, step_size, 0));
                    Vector3 Center = new Vector3(0, 0, step_size);
                    action_list.Enqueue(a);
                    a = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(a);
                    a = new action(TRANSLATE, new Vector3(-step_size, 0, 0));
                    action_list.Enqueue(a);
                    face_toward = FRONT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            } else if (face_toward == BACK) {
                // Facing BACK here moves downward. A walkable box below makes the hero turn onto
                // that box's top face.
                Vector3 pos1 = transform.position + new Vector3(0f, -step_size, 0f);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b != null && ! b.tag.Equals("UnWalkableBox")) {
                    Vector3 Center = new Vector3(0, 0, step_size);
                    action a = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(a);
                    face_toward = BACK;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            } else if (face_toward == LEFT) {
                // A walkable box at -Z is a wall. The turn about world Y moves the hero onto it as
                // Z_FORWARD, and face_toward becomes BACK rather than staying LEFT.
                Vector3 pos1 = transform.position + new Vector3(0f, 0f, -step_size);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b != null && ! b.tag.Equals("UnWalkableBox")) {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, step_size, 0);
                    action a = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(a);
                    face_toward = BACK;
                    head_toward = Z_FORWARD;
                }
            } else if (face_toward == RIGHT) {
                // Checks the corner cell diagonally behind at +Z. The wrap ends on a Z face with
                // face_toward set to FRONT.
                Vector3 pos1 = transform.position + new Vector3(-step_size, 0f, step_size);  // 检查是否存在边角
                Transform b = FindTransformWithPos(pos1);
                if (b == null ) { // 已经不存在了
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, step_size, 0);
                    action a = new action(TRANSLATE, new Vector3(0, 0, step_size));
                    action_list.Enqueue(a);
                    a = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(a);
                    a = new action(TRANSLATE, new Vector3(-step_size, 0, 0));
                    action_list.Enqueue(a);
                    face_toward = FRONT;
                    head_toward = Z_FORWARD;
                }
            }
        } else if (head_toward == Z_FORWARD) {
            // On a +Z side face: FRONT meets a wall at -X, BACK and LEFT wrap around edges, and
            // RIGHT turns back onto the box below.
            if (face_toward == FRONT) {
                Vector3 pos1 = transform.position + new Vector3(-step_size, 0f, 0f);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b != null && ! b.tag.Equals("UnWalkableBox")) {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, step_size, 0);
                    action a = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(a);
                    face_toward = RIGHT;
                    head_toward = X_FORWARD;
                }
            } else if (face_toward == BACK) {
                Vector3 pos1 = transform.position + new Vector3(step_size, 0f, -step_size);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b == null) { // 前面的物体现在已经不存在了
                    body.useGravity = false;
                    action a = new action(TRANSLATE, new Vector3(step_size, 0, 0));
                    action_list.Enqueue(a);
                    Vector3 Center = new Vector3(0, step_size, 0);
                    a = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(a);
                    a = new action(TRANSLATE, new Vector3(0, 0, -step_size));
                    action_list.Enqueue(a);
                    face_toward = LEFT;
                    head_toward = X_FORWARD;
                }
            } else if (face_toward == LEFT) {
                Vector3 pos1 = transform.position + new Vector3(0f, step_size, -step_size);  // 检查是否存在边角
                Transform b = FindTransformWithPos(pos1);
                if (b == null ) { // 已经不存在了
                    // A plain unit vector; as with Center in the other branches, it serves only as
                    // the Rotate axis.
                    Vector3 Axis = new Vector3(1, 0, 0);
                    action a = new action(TRANSLATE, new Vector3(0, step_size, 0));
                    action_list.Enqueue(a);
                    a = new action(ROTATE, Axis, -90f);
                    action_list.Enqueue(a);
                    a = new action(TRANSLATE, new Vector3(0, 0, -step_size));
                    action_list.Enqueue(a);
                    face_toward = LEFT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            } else if (face_toward == RIGHT) {
                Vector3 pos1 = transform.position + new Vector3(0f, -step_size, 0f);  // 检查被挡在前方的物体是否存在
                Transform b = FindTransformWithPos(pos1);
                if (b != null && ! b.tag.Equals("UnWalkableBox")) {
                    Vector3 Axis = new Vector3(1, 0, 0);
                    action a = new action(ROTATE, Axis, -90f);
                    action_list.Enqueue(a);
                    face_toward = RIGHT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
        }
    }

    // 转过目的朝向，且不改变位置
    void TurnFace(int Target) {
        // Turns about the axis the head points along, so the hero spins in the plane of the face
        // it stands on.
        Vector3 axis = new Vector3();
        if (head_toward == Y_FORWARD) {
            axis = new Vector3(0, 1, 0);
        } else if (head_toward == X_FORWARD) {
            axis = new Vector3(1, 0, 0);
        } else if (head_toward == Z_FORWARD) {
            axis = new Vector3(0, 0, 1);
        }
        // Turns -90 degrees per facing step; for example, FRONT(1) to RIGHT(4) gives -270, the
        // same pose as +90. The rotation is instant, not queued.
        transform.Rotate(axis, - 90 * (Target - face_toward), Space.World);
        face_toward = Target;
    }

    // 判断hero的下一步是不是可达步
    bool IsWalkable(Vector3 NextPos) {
        // Both conditions must hold: a walkable box one unit below NextPos along the head axis,
        // and no box at NextPos itself.
        bool between = false;
        bool forwardable = false;
        if (head_toward == Y_FORWARD) {
            Transform b = FindTransformWithPos(NextPos - new Vector3(0f, 1f, 0f));  // 检查下一步的下面是不是空
            if (b != null && !b.tag.Equals("UnWalkableBox")) {
                between = true;
            }
            b = FindTransformWithPos(NextPos);   // 检查下一步是不是空
            if (b == null) { // 已经不存在了
                forwardable = true;
            }
        } else if (head_toward == Z_FORWARD) {
            Transform b = FindTransformWithPos(NextPos - new Vector3(0f, 0f, 1f));  // 检查下一步的下面是不是空
            if (b != null && !b.tag.Equals("UnWalkableBox")) {
                between = true;
            }
            b = FindTransformWithPos(NextPos);   // 检查下一步是不是空
            if (b == null) { // 已经不存在了
                forwardable = true;
            }
        } else if (head_toward == X_FORWARD) {
            Transform b = FindTransformWithPos(NextPos - new Vector3(1f, 0f, 0f));  // 检查下一步的下面是不是空
            if (b != null && !b.tag.Equals("UnWalkableBox")) {
                between = true;
            }
            b = FindTransformWithPos(NextPos);   // 检查下一步是不是空
            if (b == null) { // 已经不存在了
                forwardable = true;
            }
        }
        return forwardable && between;
    }

    // 获取所有不能走到ｔｒａｍｐｏｌｉｎｅ上的ｔｒａｎｓｆｏｒｍ
    void AddTags() {
        // GetComponentsInChildren includes the object itself, so the tagged parent and all its
        // descendants get the tag. The per-box tag checks in IsWalkable and TrySkip then treat
        // each of those boxes as unwalkable.
        GameObject Level = GameObject.FindWithTag("UnWalkableBox");
        Transform[] trans = Level.GetComponentsInChildren<Transform>();
        foreach (Transform tmp in trans) {
            tmp.tag = "UnWalkableBox";
        }
    }

    // 将所有可能被访问的方块放在一起
    void GetAllBoxs() {
        // Counts first so the array is sized exactly, then copies each tag's hierarchy in this
        // order, parents included. FindTransformWithPos returns the first match, so earlier tags
        // win when positions coincide.
        string[] TagsName = new string[]{"Box", "0302Box1", "0302Box2", "UnWalkableBox"};
        int tmp = 0, len = 0;
        for (int j = 0; j < TagsName.Length; j ++) {
            GameObject box = GameObject.FindWithTag(TagsName[j]);
            Transform[] trans = box.GetComponentsInChildren<Transform>();
            len += trans.Length;
        }
        all_boxs = new Transform[len];
        for (int j = 0; j < TagsName.Length; j ++) {
            GameObject box = GameObject.FindWithTag(TagsName[j]);
            Transform[] trans = box.GetComponentsInChildren<Transform>();
            for (int i = 0; i < trans.Length; i ++) {
                all_boxs[i + tmp] = trans[i];
            }
            tmp += trans.Length;
        }
    }

    // 通过位置获取物体
    Transform FindTransformWithPos(Vector3 pos) {
        for (int i = 0; i < all_boxs.Length; i ++) {
            // Matches within 0.1 units, which absorbs float drift from many 1/20 steps. Each query
            // scans every box.
            if (Vector3.Distance(pos, all_boxs[i].position) < 0.1) return all_boxs[i];
        }
        return null; 
    }

    /// <summary>
    /// One queued motion split into FREQUENCY equal slices. undo_times counts the slices left, from
    /// 20 down to 0, and Update dequeues the action at 0.
    /// </summary>
    public class action {
        private int type;
        private Vector3 step_or_center;
        public int undo_times;
        private float angle;
        public action(int type, Vector3 offset) {
            this.type = type;
            this.step_or_center = offset;
            this.undo_times = FREQUENCY;
            this.angle = 0f;
        }
        public action(int type, Vector3 center, float angle) {
            this.type = type;
            this.step_or_center = center;
            this.undo_times = FREQUENCY;
            this.angle = angle;
        }
        /// <summary>
        /// Each call applies one slice, so after 20 calls a TRANSLATE has moved its full offset and
        /// a ROTATE has turned its full angle.
        /// </summary>
        public void execute(Transform hero) {
            undo_times --;
            if (type == TRANSLATE) {
                hero.Translate(step_or_center / FREQUENCY, Space.World);
            } else {  //  ROTATE
                hero.Rotate(step_or_center, angle / FREQUENCY, Space.World);
            }
        }
    }

    //动画判断
    private void JudgeAnimotion(){
        // Plays only when the state changes, so the animation is not restarted every frame; the
        // state indexes Global.MyAnimotions.
        if(Global.hero_state != LastAnimotion) {
            Animation a = GameObject.FindGameObjectWithTag("HeroModel").GetComponent<Animation>();
            a.Play(Global.MyAnimotions[Global.hero_state]);
            LastAnimotion = Global.hero_state;
        }
    }
}
