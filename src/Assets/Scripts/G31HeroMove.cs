/*
 * Moves the hero one grid cell at a time over box surfaces, on top faces and also on side walls.
 * Key presses first turn the hero, then either queue a one-cell step or hand off to TrySkip, which
 * queues climb-up or wrap-around moves at edges. The queued actions are played back over a fixed
 * number of frames each, with physics off during playback. Cell checks go through
 * FindTransformWithPos, which searches the boxes gathered once in Start. The shared state
 * Global.hero_state drives which animation JudgeAnimotion plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class G31HeroMove : MonoBehaviour
{
    /// <summary>
    /// head_toward holds one of these values. It names the positive world axis the hero's head
    /// points along; the hero stands on the box one unit behind that axis.
    /// </summary>
    private const int Y_FORWARD = 0;
    private const int Z_FORWARD = 1;
    private const int X_FORWARD = 2;

    /// <summary>
    /// TurnFace rotates by 90 degrees per unit of difference between these values, so their order
    /// and spacing of 1 set the turn angles.
    /// </summary>
    private const int FRONT = 1;
    private const int LEFT = 2;
    private const int BACK = 3;
    private const int RIGHT = 4;


    /// <summary>
    /// Type codes for action; the constructors are called with either these names or the literals 0
    /// and 1.
    /// </summary>
    private const int TRANSLATE = 0;
    private const int ROTATE = 1;

    //可能出现的两种action的type：平移和旋转


    private const float step_size = 1;

    /// <summary>
    /// Start overwrites this initial value before any input is read.
    /// </summary>
    private int face_toward = RIGHT;
    private int head_toward;

    /// <summary>
    /// One queued motion, spread evenly over FREQUENCY calls to execute so that the hero animates
    /// instead of jumping.
    /// </summary>
    public class action//可能出现的两种action的定义及执行操作（平移和旋转）
    {
        int type; //0为平移，1为旋转

        /// <summary>
        /// For a translation this holds the full world offset. For a rotation it holds the world
        /// axis passed to Transform.Rotate, which turns the hero about its own pivot.
        /// </summary>
        Vector3 step_or_center;//对应平移和旋转
        /// <summary>
        /// Counts down from FREQUENCY in execute; Update removes the action from the queue once it
        /// reaches 0.
        /// </summary>
        public int undo_times;//完成本次action所需的帧数
        float angle;//旋转角度

        public action(int type, Vector3 offset)//type==0
        {
            this.type = type;
            this.step_or_center = offset;
            this.undo_times = FREQUENCY;
            this.angle = 0;
        }

        public action(int type, Vector3 center, float angle)//type==1
        {
            this.type = type;
            this.step_or_center = center;
            this.undo_times = FREQUENCY;
            this.angle = angle;
        }

        /// <summary>
        /// Each call applies 1/FREQUENCY of the motion. Example: a rotation of -90 gives -4.5
        /// degrees per frame, and after 20 frames the hero has turned -90 degrees.
        /// </summary>
        public void execute(Transform hero)
        {
            undo_times--;
            if (type == TRANSLATE)
            {
                hero.Translate(step_or_center / FREQUENCY, Space.World);
            }
            else
            {
                hero.Rotate(step_or_center, angle / FREQUENCY, Space.World);
            }
        }
    }

    /// <summary>
    /// Actions run strictly in order, one per frame, so multi-part moves finish each part before
    /// the next starts.
    /// </summary>
    Queue<action> action_list = new Queue<action>();
    /// <summary>
    /// Filled once by GetAllBoxs and searched by position; grid lookups never see boxes created
    /// later.
    /// </summary>
    Transform[] all_boxs;
    Rigidbody body; // 刚体


    /// <summary>
    /// The value counts frames, not time, so a step takes 20 Update calls whatever the frame rate.
    /// </summary>
    private const int FREQUENCY = 20;//记录频率每秒20帧

    private const int StopFrequency = 5;//为防止频繁操作次数过多，设定操作间隔帧数为5帧
    /// <summary>
    /// Counted down only on frames when the queue is empty, so the 5-frame gap starts after the
    /// queued move has finished.
    /// </summary>
    int NotReceiveCmd;//记录距离上一次操作过了多少帧

    /// <summary>
    /// Starting at -1 ensures the first JudgeAnimotion call always plays a clip, since no state
    /// value is negative here.
    /// </summary>
    int LastAnimotion = -1;//记录上一次的动作以防重复启动动画


    // Use this for initialization
    void Start()
    {
        head_toward = Y_FORWARD;
        // Z_FORWARD has the value 1, the same as FRONT, so the first TurnFace measures its angle
        // from FRONT.
        face_toward = Z_FORWARD;//设定初始位置和朝向


        // GetAllBoxs runs before AddTags. It finds the parent tagged UnWalkableBox before that tag
        // is spread to the children. The stored references still show the children's later tag
        // change.
        GetAllBoxs();

        AddTags();

        body = GetComponent<Rigidbody>();
        // Physics.gravity is a global setting, so this stronger pull applies to every rigidbody in
        // the scene.
        Physics.gravity = new Vector3(0, -50, 0);//为防止hero穿过地面导致失控，将引力改为-50

        NotReceiveCmd = 0;
        // Push differs from LastAnimotion's -1, so the first Update plays the Push clip before the
        // hero goes idle.
        Global.hero_state = Global.Push;//开场时使manager不检查
        LastAnimotion = -1;//开场时重置动作
    }



    // Update is called once per frame
    void Update()
    {
        // The check uses the state left by the previous frame, so animation changes lag the
        // movement by one frame.
        JudgeAnimotion();//检查是否需要改变动画

        if (action_list.Count != 0)//self.action_list表示动作队列，若为空代表可以操作，不为空则先执行队列中动作
        {
            // The rigidbody is made kinematic so physics cannot pull the hero off the scripted
            // path while it rotates onto walls.
            body.isKinematic = true;
            //重力转向造成的下坠与Hero的motion不匹配，直接取消Hero的物理引擎

            action_list.Peek().execute(transform);//执行self.action_list队首的动作

            // This check comes after execute, so the final 1/FREQUENCY of the motion is applied
            // before the action is removed.
            if (action_list.Peek().undo_times == 0)
            {//当本次动作执行完成后，将队首的动作移出队列，以便于下次调用操作
                action_list.Dequeue();
            }
            // The early return skips input for the whole duration of a queued action.
            Global.hero_state = Global.Walking;

            return;
        }

        // Reaching here means the queue is empty. Physics comes back on, and the hero falls if it
        // is left without support below.
        Global.hero_state = Global.IDLE2;
        body.isKinematic = false;
        //刚体恢复正常以便于Hero受引力作用自动掉落空中

        if (NotReceiveCmd > 0)
        {
            // The cooldown is only set by successful steps; TrySkip moves do not set it.
            NotReceiveCmd--;
            return;
        }

        // The world offset depends on head_toward, because the same key means a different axis
        // when the hero stands on a wall. Example: on a top face (Y_FORWARD) W gives (-1, 0, 0).
        if (Input.GetKeyDown(KeyCode.W))
        {//向左平移一格（对应局部坐标系X轴前进）
            // The turn happens before the walkability test, so a blocked key press still turns the
            // hero to face the obstacle.
            TurnFace(FRONT);
            Vector3 NextPos = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD)
            {
                NextPos = new Vector3(-step_size, 0, 0);
            }
            else if (head_toward == X_FORWARD)
            {
                NextPos = new Vector3(0, 1, 0);
            }
            else if (head_toward == Z_FORWARD)
            {
                NextPos = new Vector3(-step_size, 0, 0);
            }

            // A step is queued only when IsWalkable finds both a walkable box behind the target
            // cell and an empty target cell; otherwise TrySkip may queue an edge move instead.
            if (IsWalkable(transform.position + NextPos))
            {
                action act = new action(0, NextPos);
                action_list.Enqueue(act);
                // Only this path starts the 5-frame input gap.
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                // TrySkip reads the face_toward that TurnFace has just set.
                TrySkip();
            }
        }

        // The four key checks are independent ifs, so several keys pressed in one frame can each
        // turn the hero and queue a move.
        if (Input.GetKeyDown(KeyCode.S))
        {//向右平移一格（对应局部坐标系X轴后退）
            TurnFace(BACK);
            Vector3 NextPos = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD)
            {
                NextPos = new Vector3(step_size, 0, 0);
            }
            else if (head_toward == X_FORWARD)
            {
                NextPos = new Vector3(0, -step_size, 0);
            }
            else if (head_toward == Z_FORWARD)
            {
                NextPos = new Vector3(step_size, 0, 0);
            }

            if (IsWalkable(transform.position + NextPos))
            {
                action act = new action(0, NextPos);
                action_list.Enqueue(act);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                TrySkip();
            }
        }

        // With the head along Z the step is +Y, because that is the in-plane direction on a wall
        // facing +Z.
        if (Input.GetKeyDown(KeyCode.A))
        {//向后平移一格（对应局部坐标系Z轴后退）
            TurnFace(LEFT);
            Vector3 NextPos = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD)
            {
                NextPos = new Vector3(0, 0, -step_size);
            }
            else if (head_toward == X_FORWARD)
            {
                NextPos = new Vector3(0, 0, -step_size);
            }
            else if (head_toward == Z_FORWARD)
            {
                NextPos = new Vector3(0, step_size, 0);
            }

            if (IsWalkable(transform.position + NextPos))
            {
                action act = new action(0, NextPos);
                action_list.Enqueue(act);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                TrySkip();
            }
        }

        // The offsets from the four keys are opposite in pairs for each head_toward, so W and S,
        // and A and D, undo each other on the same surface.
        if (Input.GetKeyDown(KeyCode.D))
        {//向前平移一格（对应局部坐标系Z轴前进）
            TurnFace(RIGHT);
            Vector3 NextPos = new Vector3(0, 0, 0);
            if (head_toward == Y_FORWARD)
            {
                NextPos = new Vector3(0, 0, step_size);
            }
            else if (head_toward == X_FORWARD)
            {
                NextPos = new Vector3(0, 0, step_size);
            }
            else if (head_toward == Z_FORWARD)
            {
                NextPos = new Vector3(0, -step_size, 0);//X向前Z向后时，平移方向改为-Y
            }

            if (IsWalkable(transform.position + NextPos))
            {
                action act = new action(0, NextPos);
                action_list.Enqueue(act);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                TrySkip();
            }
        }
    }

    /// <summary>
    /// Handles a blocked step at an edge. When the cell ahead holds a walkable box, one rotation
    /// turns the hero onto that box's face. When no box lies diagonally ahead, the hero wraps over
    /// the edge with a translate, a rotate and a translate. No action is queued when neither test
    /// matches. face_toward and head_toward are set here to describe the pose after the queued
    /// actions finish, while the transform is still at its old pose.
    /// </summary>
    void TrySkip()
    {
        if (head_toward == Y_FORWARD)//y向前的四种面对朝向处理方式
        {
            if (face_toward == FRONT)
            {//Y朝前，看-X，若忽然出现平台，就走上去
                // The cell directly ahead is tested for a box to climb onto. A box tagged
                // UnWalkableBox blocks the climb just as it blocks a normal step.
                Vector3 up_pos = transform.position + new Vector3(-1, 0, 0);
                Transform up_box = FindTransformWithPos(up_pos);
                if (up_box != null && !up_box.tag.Equals("UnWalkableBox"))
                {
                    body.useGravity = false;
                    Vector3 axis = new Vector3(0, 0, 1);

                    action act = new action(ROTATE, axis, -90);
                    action_list.Enqueue(act);
                    face_toward = FRONT;
                    head_toward = X_FORWARD;
                }
            }
            else if (face_toward == BACK)
            {//Y朝前，看X，若忽然出现悬崖，就走下去
                // No box at one cell ahead and one below means the floor ends here. The hero moves
                // over the edge, turns -90 degrees about Z and drops one unit, ending on the
                // wall's side face.
                Vector3 lower_pos = transform.position + new Vector3(step_size, -1, 0);
                Transform lower_box = FindTransformWithPos(lower_pos);
                if (lower_box == null)
                {
                    body.useGravity = false;
                    // Gravity is already off, so after the queue empties the hero stays on the
                    // wall instead of falling.
                    action act = new action(TRANSLATE, new Vector3(1, 0, 0));
                    action_list.Enqueue(act);

                    Vector3 axis = new Vector3(0, 0, 1);
                    act = new action(ROTATE, axis, -90);
                    action_list.Enqueue(act);

                    act = new action(TRANSLATE, new Vector3(0, -1, 0));
                    action_list.Enqueue(act);
                    face_toward = BACK;
                    head_toward = X_FORWARD;
                }
            }
            else if (face_toward == LEFT)
            {//Y朝前，看-Z，若忽然出现平台，就走上去
                Vector3 up_pos = transform.position + new Vector3(0, 0, -1);
                Transform up_box = FindTransformWithPos(up_pos);
                if (up_box != null && !up_box.tag.Equals("UnWalkableBox"))
                {
                    body.useGravity = false;

                    Vector3 axis = new Vector3(1, 0, 0);
                    action act = new action(ROTATE, axis, 90);
                    action_list.Enqueue(act);
                    face_toward = LEFT;
                    head_toward = Z_FORWARD;
                }
            }
            else if (face_toward == RIGHT)
            {//Y朝前，看Z，若忽然出现悬崖，就走下去
                Vector3 lower_pos = transform.position + new Vector3(0, -1, step_size);
                Transform lower_box = FindTransformWithPos(lower_pos);
                if (lower_box == null)
                {
                    body.useGravity = false;
                    action act = new action(TRANSLATE, new Vector3(0, 0, 1));
                    action_list.Enqueue(act);

                    Vector3 axis = new Vector3(1, 0, 0);
                    act = new action(ROTATE, axis, 90);
                    action_list.Enqueue(act);

                    act = new action(TRANSLATE, new Vector3(0, -1, 0));
                    action_list.Enqueue(act);
                    face_toward = RIGHT;
                    head_toward = Z_FORWARD;
                }
            }
        }
        else if (head_toward == X_FORWARD)
        {//x向前的4种面对朝向处理方式
            if (face_toward == FRONT)
            {
                Vector3 up_pos = transform.position + new Vector3(-1, 1, 0);
                Transform up_box = FindTransformWithPos(up_pos);
                if (up_box == null)
                {
                    // On a wall with empty space above and ahead, the hero climbs up one, turns
                    // back upright and steps onto the top face.
                    action act = new action(TRANSLATE, new Vector3(0, 1, 0));
                    action_list.Enqueue(act);

                    Vector3 axis = new Vector3(0, 0, 1);
                    act = new action(ROTATE, axis, 90);
                    action_list.Enqueue(act);

                    act = new action(TRANSLATE, new Vector3(-1, 0, 0));
                    action_list.Enqueue(act);
                    face_toward = FRONT;
                    head_toward = Y_FORWARD;
                    // Gravity comes back on because the hero ends standing on a top face again.
                    body.useGravity = true;
                }
            }
            else if (face_toward == BACK)
            {
                // The hero is on a wall facing down with a walkable box beneath, so a single
                // rotation lands it on that box's top face.
                Vector3 lower_pos = transform.position + new Vector3(0, -1, 0);
                Transform lower_box = FindTransformWithPos(lower_pos);
                if (lower_box != null && !lower_box.tag.Equals("UnWalkableBox"))
                {
                    Vector3 axis = new Vector3(0, 0, 1);
                    action act = new action(ROTATE, axis, 90);
                    action_list.Enqueue(act);
                    face_toward = BACK;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
            else if (face_toward == LEFT)
            {
                Vector3 up_pos = transform.position + new Vector3(0, 0, -1);
                Transform up_box = FindTransformWithPos(up_pos);
                if (up_box != null && !up_box.tag.Equals("UnWalkableBox"))
                {
                    // From an X wall to a Z wall the turn is about the vertical Y axis, and
                    // face_toward becomes BACK in the new frame.
                    body.useGravity = false;
                    Vector3 axis = new Vector3(0, 1, 0);
                    action act = new action(ROTATE, axis, -90);
                    action_list.Enqueue(act);
                    face_toward = BACK;
                    head_toward = Z_FORWARD;
                }
            }
            else if (face_toward == RIGHT)
            {
                // Around an outside wall corner the hero moves +Z, turns -90 degrees about Y and
                // moves -X, switching from an X wall to a Z wall.
                Vector3 lower_pos = transform.position + new Vector3(-1, 0, 1);
                Transform lower_box = FindTransformWithPos(lower_pos);
                if (lower_box == null)
                {
                    body.useGravity = false;
                    Vector3 axis = new Vector3(0, 1, 0);
                    action act = new action(TRANSLATE, new Vector3(0, 0, 1));
                    action_list.Enqueue(act);

                    act = new action(ROTATE, axis, -90);
                    action_list.Enqueue(act);

                    act = new action(TRANSLATE, new Vector3(-1, 0, 0));
                    action_list.Enqueue(act);
                    // The new facing is given in terms of the new head axis, so it need not match
                    // the key that started the move.
                    face_toward = FRONT;
                    head_toward = Z_FORWARD;
                }
            }
        }
        else if (head_toward == Z_FORWARD)
        {//Z向前的4种面对朝向处理方式
            if (face_toward == FRONT)
            {//Z朝前，朝左-X，若忽然出现平台，就走上去
                Vector3 up_pos = transform.position + new Vector3(-1, 0, 0);
                Transform up_box = FindTransformWithPos(up_pos);
                if (up_box != null && !up_box.tag.Equals("UnWalkableBox"))
                {
                    body.useGravity = false;
                    Vector3 axis = new Vector3(0, 1, 0);
                    action act = new action(ROTATE, axis, 90);
                    action_list.Enqueue(act);
                    face_toward = RIGHT;
                    head_toward = X_FORWARD;
                }
            }
            else if (face_toward == BACK)
            {//Z朝前，看X，若忽然出现悬崖，就走下去
                Vector3 lower_pos = transform.position + new Vector3(step_size, 0, -1);
                Transform lower_box = FindTransformWithPos(lower_pos);
                if (lower_box == null)
                {
                    body.useGravity = false;
                    Vector3 axis = new Vector3(0, 1, 0);
                    action act = new action(TRANSLATE, new Vector3(1, 0, 0));
                    action_list.Enqueue(act);

                    act = new action(ROTATE, axis, 90);
                    action_list.Enqueue(act);

                    act = new action(TRANSLATE, new Vector3(0, 0, -1));
                    action_list.Enqueue(act);
                    face_toward = LEFT;
                    head_toward = X_FORWARD;
                }
            }
            else if (face_toward == LEFT)
            {
                // This mirrors the X wall climb: up one, rotate -90 degrees about X, then one cell
                // in -Z onto the top face.
                Vector3 up_pos = transform.position + new Vector3(0, 1, -1);
                Transform up_box = FindTransformWithPos(up_pos);
                if (up_box == null)
                {
                    Vector3 axis = new Vector3(1, 0, 0);
                    action act = new action(TRANSLATE, new Vector3(0, 1, 0));
                    action_list.Enqueue(act);

                    act = new action(ROTATE, axis, -90);
                    action_list.Enqueue(act);

                    act = new action(TRANSLATE, new Vector3(0, 0, -1));
                    action_list.Enqueue(act);
                    face_toward = LEFT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
            else if (face_toward == RIGHT)
            {
                // The head-Z counterpart of the X wall descent: one -90 degree turn about X when a
                // walkable box lies directly below.
                Vector3 lower_pos = transform.position + new Vector3(0, -1, 0);
                Transform lower_box = FindTransformWithPos(lower_pos);
                if (lower_box != null && !lower_box.tag.Equals("UnWalkableBox"))
                {
                    Vector3 axis = new Vector3(1, 0, 0);
                    action act = new action(ROTATE, axis, -90);
                    action_list.Enqueue(act);
                    face_toward = RIGHT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
        }
    }

    /// <summary>
    /// Turns in place about the current head axis so that face_toward becomes Target. It keeps no
    /// queue and runs instantly.
    /// </summary>
    void TurnFace(int Target)
    {//转向

        Vector3 axis;
        axis = new Vector3();

        if (head_toward == Y_FORWARD)
        {
            axis = new Vector3(0, 1, 0);
        }
        else if (head_toward == X_FORWARD)
        {
            axis = new Vector3(1, 0, 0);
        }
        else if (head_toward == Z_FORWARD)//Z为前
        {
            axis = new Vector3(0, 0, 1);
        }

        // Example: from RIGHT (4) to FRONT (1) the angle is -90*(1-4) = 270 degrees. Turning back
        // gives -270 degrees, so the two turns cancel.
        transform.Rotate(axis, -90 * (Target - face_toward), Space.World);

        face_toward = Target;
    }

    /// <summary>
    /// Spreads the UnWalkableBox tag to each child of the first object with that tag, so the
    /// per-box tag checks in IsWalkable and TrySkip work on individual cubes.
    /// </summary>
    void AddTags()
    {
        GameObject unwalk_box = GameObject.FindWithTag("UnWalkableBox");
        // GetComponentsInChildren includes the object's own Transform, so the parent keeps its tag
        // as well.
        Transform[] trans = unwalk_box.GetComponentsInChildren<Transform>();
        foreach (Transform k in trans)
        {
            k.tag = "UnWalkableBox";
        }
    }

    //获取所有障碍物
    void GetAllBoxs()
    {
        // Each tag is looked up with FindWithTag, so only the first object carrying each tag
        // contributes its hierarchy.
        string[] boxs = { "Box" ,"0301Box1", "0301Box2", "0301Box3" ,"UnWalkableBox" };
        int idx = 0;
        int length = 0;
        for (int j = 0; j < boxs.Length; j++)
        {
            GameObject all_boxs_parent = GameObject.FindWithTag(boxs[j]);
            // The first pass only sizes the array, and the second pass fills it in the same order.
            // Both passes must walk the same tags.
            Transform[] all_boxs_objs = all_boxs_parent.GetComponentsInChildren<Transform>();
            length += all_boxs_objs.Length;
        }
        //获取障碍物个数
        all_boxs = new Transform[length];
        for (int j = 0; j < boxs.Length; j++)
        {
            GameObject all_boxs_parent = GameObject.FindWithTag(boxs[j]);
            Transform[] all_boxs_objs = all_boxs_parent.GetComponentsInChildren<Transform>();
            for (int k = 0; k < all_boxs_objs.Length; k++)
            {
                // idx is the running offset, so the boxes from each tag follow directly after
                // those of the previous tag.
                all_boxs[k + idx] = all_boxs_objs[k];
            }
            idx += all_boxs_objs.Length;
        }
        //获取障碍物对象
    }


    //判断是否能走
    bool IsWalkable(Vector3 NextPos)
    {
        // Both flags start false, so a head_toward value outside the three constants makes the
        // cell unwalkable.
        bool is_support = false;
        bool is_empty = false;

        //获取障碍物
        if (head_toward == Y_FORWARD)
        {
            // The support cell lies one unit against the head axis. Example: standing at (0,1,0)
            // and stepping to (0,1,1), the support is (0,0,1).
            Transform support_box = FindTransformWithPos(NextPos - new Vector3(0, 1, 0));
            if (support_box != null && !support_box.tag.Equals("UnWalkableBox"))
            {
                is_support = true;
            }
            Transform empty_box = FindTransformWithPos(NextPos);
            if (empty_box == null)
            {
                is_empty = true;
            }
        }
        else if (head_toward == Z_FORWARD)
        {
            // On a wall facing +Z the supporting box is one unit toward -Z from the target cell.
            Transform support_box = FindTransformWithPos(NextPos - new Vector3(0, 0, 1));
            if (support_box != null && !support_box.tag.Equals("UnWalkableBox"))
            {
                is_support = true;
            }
            Transform empty_box = FindTransformWithPos(NextPos);
            if (empty_box == null)
            {
                is_empty = true;
            }
        }
        else if (head_toward == X_FORWARD)
        {
            Transform support_box = FindTransformWithPos(NextPos - new Vector3(1, 0, 0));
            if (support_box != null && !support_box.tag.Equals("UnWalkableBox"))
            {
                is_support = true;
            }
            Transform empty_box = FindTransformWithPos(NextPos);
            if (empty_box == null)
            {
                is_empty = true;
            }
        }

        // The cell must be empty of any box, walkable or not, and must also have a walkable box
        // behind it.
        return is_empty && is_support;
    }


    /// <summary>
    /// 通过位置返回对象，不存在时返回null
    /// </summary>
    /// <param name="pos">位置坐标</param>
    /// <returns></returns>
    Transform FindTransformWithPos(Vector3 pos)
    {
        // A linear scan over every stored transform, so each lookup costs time in proportion to
        // the box count.
        for (int i = 0; i < all_boxs.Length; i++)
        {
            // The 0.1 tolerance absorbs float drift from the 1/20 steps. The first match wins, and
            // parent transforms are searched along with the cubes.
            if (Vector3.Distance(pos, all_boxs[i].position) < 0.1)
            {
                return all_boxs[i];
            }
        }
        return null;
    }

    void JudgeAnimotion()
    {
        // The clip is restarted only when the state value changes, so a repeated state does not
        // keep resetting the animation.
        if (Global.hero_state != LastAnimotion)
        {    //动画变化时
            // The model is looked up by tag on each change, and the speed settings apply to every
            // state in its Animation.
            Animation Heromotion = GameObject.FindGameObjectWithTag("HeroModel").GetComponent<Animation>();
            if (Global.hero_state == Global.IDLE2 || Global.hero_state == Global.IDLE)
            {
                foreach (AnimationState s in Heromotion)
                {
                    s.speed = 0.5f;     //idle 和 finish 动作减速
                }
            }
            else if (Global.hero_state == Global.Walking)
            {
                foreach (AnimationState s in Heromotion)
                {
                    s.speed = 1.5f;    //walk 动作加速
                }
            }
            // Global.MyAnimotions is indexed directly by hero_state, so each state value used must
            // be a valid index there.
            Heromotion.Play(Global.MyAnimotions[Global.hero_state]); //改变动画
            LastAnimotion = Global.hero_state;
        }
    }
}
