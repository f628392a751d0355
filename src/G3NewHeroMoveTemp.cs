/*
 * Grid-based movement for pieces that stand on unit boxes, plus a small tag switch. ChangeTag
 * clears its object's tag once the object sits 5 units along -x from where it started. ChessMove
 * and G3NewHeroMoveTemp both gather every box transform into a flat array at Start, find boxes by
 * position with a 0.1 tolerance, and play motions from a queue of actions, each spread over a
 * fixed number of frames. ChessMove hops onto a "Soldiers" piece at a configured offset and hides
 * it on arrival. G3NewHeroMoveTemp turns WASD into steps across box faces, tracking which world
 * axis is "up" (head_toward) and which way it faces, and wraps around edges or climbs walls when a
 * plain step is refused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches its object to "Untagged" once it has moved to beginPos + offset; until then the tag is
/// left as it is.
/// </summary>
public class ChangeTag : MonoBehaviour
{
    Vector3 beginPos;
    Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        // Captured once, so the target stays fixed even after the object moves.
        this.beginPos = this.transform.position;
        this.offset = new Vector3(-5f, 0f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        // A tolerance of 0.1 rather than exact equality, since positions reached by stepped motion
        // carry float error. Example: starting at (3,0,2), the tag clears near (-2,0,2).
        if (Vector3.Distance(this.beginPos + this.offset, this.transform.position) < 0.1) { 
            // Tag comparisons in this file, such as ChessMove's "Soldiers" test, stop matching
            // this object from here on.
            this.tag = "Untagged";
        }
    }
}
/// <summary>
/// Each idle frame, looks for a capturable piece at one of its allowed offsets; when it finds one,
/// it queues a three-part hop onto it and hides the captured piece.
/// </summary>
public class ChessMove : MonoBehaviour
{
    /// <summary>
    /// Number of frames each action is spread over; the nested action class reads this value, so
    /// these motions take 10 frames each.
    /// </summary>
    private const int FREQUENCY = 10;
    private const int TRANSLATE = 0;
    private const int ROTATE = 1;

    /// <summary>
    /// A single motion cut into FREQUENCY equal slices, one slice per execute call, so the queue
    /// owner can animate it frame by frame.
    /// </summary>
    public class action
    {
        int type;
        /// <summary>
        /// Holds the total offset for TRANSLATE and, for ROTATE, the world axis handed to
        /// Transform.Rotate.
        /// </summary>
        Vector3 step_or_center;
        /// <summary>
        /// Counts the slices still to play; it starts at FREQUENCY and the owner dequeues the
        /// action when it reaches 0.
        /// </summary>
        public int undo_times;
        float angle;

        /// <summary>
        /// For translations; angle stays 0 because only ROTATE reads it.
        /// </summary>
        public action(int type, Vector3 offset)
        {
            this.type = type;
            this.step_or_center = offset;
            this.undo_times = FREQUENCY;
            angle = 0;
        }

        /// <summary>
        /// For rotations about the axis in center by angle degrees.
        /// </summary>
        public action(int type, Vector3 center, float angle)
        {
            this.type = type;
            this.step_or_center = center;
            this.undo_times = FREQUENCY;
            this.angle = angle;
        }

        /// <summary>
        /// After FREQUENCY calls, the slices add up to the full offset or angle, give or take float
        /// rounding. Nothing here stops further calls; the owner checks undo_times after each one.
        /// </summary>
        public void execute(Transform hero)
        {
            this.undo_times -= 1;
            if (type == TRANSLATE)
                hero.Translate(this.step_or_center / FREQUENCY, Space.World);
            else
                hero.Rotate(this.step_or_center, this.angle / FREQUENCY, Space.World);
        }
    }
    /// <summary>
    /// Played strictly in order, and only the head action runs each frame.
    /// </summary>
    private Queue<action> action_list = new Queue<action>();

    /// <summary>
    /// Filled once by GetAllBoxs in Start; FindTransformWithPos scans it linearly.
    /// </summary>
    Transform[] all_boxs;

    /// <summary>
    /// Paired with forbid_offset by index; only indices present in both arrays are tried.
    /// </summary>
    public Vector3[] allow_offset;
    /// <summary>
    /// A cell relative to this piece that must be empty for the matching allowed move; a zero
    /// vector switches that check off.
    /// </summary>
    public Vector3[] forbid_offset;
    /// <summary>
    /// The piece being captured, kept so it can be hidden when the hop lands.
    /// </summary>
    Transform enemy;

    // Start is called before the first frame update
    void Start()
    {
        GetAllBoxs();
    }

    // Update is called once per frame
    void Update()
    {
        // While a hop is playing, new moves are not planned, so a piece never starts a second hop
        // halfway through the first.
        if (action_list.Count != 0)
        {
            action_list.Peek().execute(this.transform);
            if (action_list.Peek().undo_times == 0)
            {
                // The head action is finished only once all its slices have played.
                action_list.Dequeue();
                // A hop queues three actions, so Count is 1 right after the sideways move ends:
                // the captured piece vanishes as this piece arrives above it, before the descent.
                if (action_list.Count == 1 && enemy != null)
                    enemy.gameObject.SetActive(false);
            }

            return;
        }

        JudgeMove();
    }

    /// <summary>
    /// Tries each offset pair in order, and the first match wins; it returns after queuing, so one
    /// hop is planned per call.
    /// </summary>
    void JudgeMove()
    {
        for (int i = 0;i < allow_offset.Length && i < forbid_offset.Length; i++) { 
            // The lookup skips inactive objects, so a piece hidden by an earlier hop cannot be
            // taken again.
            Transform temp = FindTransformWithPos(this.transform.position+allow_offset[i]);

            Transform temp2 = FindTransformWithPos(this.transform.position + forbid_offset[i]);

            // The target must carry the "Soldiers" tag, and the forbidden cell must be empty
            // unless its offset is zero.
            if (temp != null && temp.tag.Equals("Soldiers")
                && (temp2 == null || forbid_offset[i].Equals(new Vector3(0, 0, 0)))
                )
            {
                enemy = temp;
                // Lift 1.5, cross, then drop 1.5. Example: allow_offset (2,0,0) at 10 frames per
                // action moves 0.15 up, then 0.2 along x, then 0.15 down each frame.
                action move = new action(TRANSLATE, new Vector3(0, 1.5f, 0));
                action_list.Enqueue(move);
                move = new action(TRANSLATE, allow_offset[i]);
                action_list.Enqueue(move);
                move = new action(TRANSLATE, new Vector3(0, -1.5f, 0));
                action_list.Enqueue(move);
                return;
            }
        }
    }
    /// <summary>
    /// Two passes: the first sums the transform counts, the second copies them into one array at
    /// running offset len. Each of the five tags must be on an object in the scene, because the
    /// FindWithTag result is used with no null check.
    /// </summary>
    void GetAllBoxs()//获取所有物体坐标
    {
        string[] tags = {"UnWalkableBox", "Box", "Box1", "Box2", "PushBoxs" };
        int len = 0;
        int sum = 0;
        for (int i = 0; i < tags.Length; i++) {
            GameObject temp = GameObject.FindWithTag(tags[i]);
            // GetComponentsInChildren returns the root's own transform plus its active
            // descendants, so the root counts as a box as well.
            Transform[] all_son = temp.GetComponentsInChildren<Transform>();
            sum += all_son.Length;
        }
        all_boxs = new Transform[sum];

        for (int i = 0; i < tags.Length; i++) {
            GameObject temp = GameObject.FindWithTag(tags[i]);
            Transform[] all_son = temp.GetComponentsInChildren<Transform>();
            for (int j = 0; j < all_son.Length; j++)
            {
                // len holds the count copied for earlier tags, so each tag's transforms land right
                // after the previous tag's.
                all_boxs[j + len] = all_son[j];
            }
            len += all_son.Length;
        }
    }

    /// <summary>
    /// Returns the first box within 0.1 of pos whose own activeSelf is true, or null when there is
    /// none.
    /// </summary>
    Transform FindTransformWithPos(Vector3 pos)
    {
        for (int i = 0; i < all_boxs.Length; i++)
        {
            if (Vector3.Distance(pos, all_boxs[i].position) < 0.1)
            {
                if (!all_boxs[i].gameObject.activeSelf)
                    continue;
                return all_boxs[i];
            }
        }
        return null;
    }
}

/// <summary>
/// Player controller: reads WASD, checks the target cell and the box under it, and queues steps or
/// edge transitions that play over FREQUENCY frames. It also drives the hero's animation speed and
/// clip from Global.hero_state.
/// </summary>
public class G3NewHeroMoveTemp : MonoBehaviour
{
    /// <summary>
    /// Which world axis counts as "up" for the hero; the supporting box is looked for one step
    /// along the negative of that axis.
    /// </summary>
    private const int Y_FORWARD = 0;
    private const int Z_FORWARD = 1;
    private const int X_FORWARD = 2;

    /// <summary>
    /// Numbered in order so TurnFace can rotate by -90 degrees per step of difference.
    /// </summary>
    private const int FRONT = 1;
    private const int LEFT = 2;
    private const int BACK = 3;
    private const int RIGHT = 4;

    private const int TRANSLATE = 0;
    private const int ROTATE = 1;

    private const float step_size = 1;

    /// <summary>
    /// The nested action reads this class's constant, so hero motions take 20 frames, against 10
    /// for ChessMove.
    /// </summary>
    private const int FREQUENCY = 20;
    /// <summary>
    /// Frames of input lockout after a step is queued; they count down only once the queue is
    /// empty.
    /// </summary>
    private const int StopFrequency = 5;

    /// <summary>
    /// Start sets face_toward to FRONT, so the RIGHT given here never takes effect.
    /// </summary>
    int head_toward = Y_FORWARD;
    int face_toward = RIGHT;

    int NotReceiveCmd = 0;
    /// <summary>
    /// -1 forces the first JudgeAnimotion call to play a clip, unless hero_state is itself -1.
    /// </summary>
    int LastAnimotion = -1;
    /// <summary>
    /// Set to 10 when the state turns to Push; while it is above 0, Update does nothing else.
    /// </summary>
    int pushtime = 0;

    Transform[] all_boxs;
    Rigidbody body;

    /// <summary>
    /// Same slicing as ChessMove.action, but it runs over this class's FREQUENCY of 20 frames.
    /// </summary>
    public class action
    {
        int type;
        Vector3 step_or_center;
        public int undo_times;
        float angle;

        public action(int type, Vector3 offset)
        {
            this.type = type;
            this.step_or_center = offset;
            this.undo_times = FREQUENCY;
            angle = 0;
        }

        public action(int type, Vector3 center, float angle)
        {
            this.type = type;
            this.step_or_center = center;
            this.undo_times = FREQUENCY;
            this.angle = angle;
        }

        public void execute(Transform hero)
        {
            this.undo_times -= 1;
            if (type == TRANSLATE)
                hero.Translate(this.step_or_center / FREQUENCY, Space.World);
            else
                hero.Rotate(this.step_or_center, this.angle / FREQUENCY, Space.World);
        }
    }
    Queue<action> action_list = new Queue<action>();
    // Start is called before the first frame update
    void Start()
    {
        this.head_toward = Y_FORWARD;
        this.face_toward = FRONT;
        GetAllBoxs();
        // Tags are read live at lookup time, so relabelling after GetAllBoxs has filled the array
        // still affects lookups.
        AddTags();
        body = GetComponent<Rigidbody>();
        // Physics.gravity is global, so this stronger pull applies to every rigidbody in the
        // scene.
        Physics.gravity = new Vector3(0, -50, 0);

        this.NotReceiveCmd = 0;
        Global.hero_state = Global.IDLE;
        LastAnimotion = -1;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs first, so when hero_state changes to Push, pushtime is armed and the freeze starts
        // in this same frame.
        JudgeAnimotion();

        if (pushtime > 0)
        {
            pushtime--;
            return;
        }
        Global.hero_state = Global.IDLE2;
        if (action_list.Count != 0)
        {
            // Kinematic while scripted motion plays, so physics does not push against the sliced
            // translations and rotations.
            body.isKinematic = true;
            action_list.Peek().execute(this.transform);
            if (action_list.Peek().undo_times == 0)
            {
                action_list.Dequeue();
            }
            Global.hero_state = Global.Walking;
            return;
        }
        Global.hero_state = Global.IDLE2;
        // Physics takes over again once the queue is empty, so gravity can settle the hero on flat
        // ground.
        body.isKinematic = false;
        if (NotReceiveCmd > 0) { 
            NotReceiveCmd = NotReceiveCmd - 1;
            return;
        }
        

        // The step vector depends on which face the hero stands on; with head Y or Z, W steps
        // along -x, and with head X it steps along +y.
        if (Input.GetKeyDown(KeyCode.W))//左前
        {
            // The turn happens whether or not the step succeeds, so a blocked key still turns the
            // hero.
            this.TurnFace(FRONT);
            Vector3 temp = new Vector3(0, 0, 0);
            if (this.head_toward == Y_FORWARD) {
                temp = new Vector3(-step_size, 0, 0);
            }
            if (this.head_toward == X_FORWARD)
            {
                temp = new Vector3(0, step_size, 0);
            }
            if (this.head_toward == Z_FORWARD)
            {
                temp = new Vector3(-step_size, 0, 0);
            }
            // A plain step needs an empty target with a walkable box under it. When that fails,
            // TrySkip tries to go round an edge or up a wall in the facing direction.
            if (this.IsWalkable(this.transform.position + temp))
            {
                action move = new action(TRANSLATE, temp);
                action_list.Enqueue(move);
                NotReceiveCmd = StopFrequency;

            }
            else
            {
                this.TrySkip();
            }
        }
        // The opposite of W for every head axis.
        if (Input.GetKeyDown(KeyCode.S))//左外
        {
            this.TurnFace(BACK);
            Vector3 temp = new Vector3(0, 0, 0);
            if (this.head_toward == Y_FORWARD)
            {
                temp = new Vector3(step_size, 0, 0);
            }
            if (this.head_toward == X_FORWARD)
            {
                temp = new Vector3(0, -step_size, 0);
            }
            if (this.head_toward == Z_FORWARD)
            {
                temp = new Vector3(step_size, 0, 0);
            }
            if (this.IsWalkable(this.transform.position + temp))
            {
                action move = new action(TRANSLATE, temp);
                action_list.Enqueue(move);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                this.TrySkip();
            }
        }

        // Steps along -z when head is Y or X, and along +y when head is Z.
        if (Input.GetKeyDown(KeyCode.A))//左上
        {
            this.TurnFace(LEFT);
            Vector3 temp = new Vector3(0, 0, 0);
            if (this.head_toward == Y_FORWARD)
            {
                temp = new Vector3(0, 0, -step_size);
            }
            if (this.head_toward == X_FORWARD)
            {
                temp = new Vector3(0, 0, -step_size);
            }
            if (this.head_toward == Z_FORWARD)
            {
                temp = new Vector3(0, step_size, 0);
            }
            if (this.IsWalkable(this.transform.position + temp))
            {
                action move = new action(TRANSLATE, temp);
                action_list.Enqueue(move);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                this.TrySkip();
            }
        }

        // The opposite of A for every head axis. The four key checks are separate ifs, so keys
        // pressed in the same frame each run, all measured from the current position.
        if (Input.GetKeyDown(KeyCode.D))//左下
        {
            this.TurnFace(RIGHT);
            Vector3 temp = new Vector3(0, 0, 0);
            if (this.head_toward == Y_FORWARD)
            {
                temp = new Vector3(0, 0, step_size);
            }
            if (this.head_toward == X_FORWARD)
            {
                temp = new Vector3(0, 0, step_size);
            }
            if (this.head_toward == Z_FORWARD)
            {
                temp = new Vector3(0, -step_size, 0);
            }
            if (this.IsWalkable(this.transform.position + temp))
            {
                action move = new action(TRANSLATE, temp);
                action_list.Enqueue(move);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                this.TrySkip();
            }
        }
    }

    /// <summary>
    /// Handles the 12 combinations of head and face. If a walkable box stands ahead, the hero
    /// rotates 90 degrees in place to climb onto it. If no box lies ahead and below, it moves
    /// forward, rotates and moves down to wrap round the outer edge. head_toward and face_toward
    /// change at once, while the motion plays later.
    /// </summary>
    void TrySkip()
    {
        if (this.head_toward == Y_FORWARD)
        {
            if (this.face_toward == FRONT)
            {
                //0f左前
                Vector3 Next = this.transform.position + new Vector3(-step_size, 0, 0);
                Transform temp = FindTransformWithPos(Next);
                // The box ahead must exist and must not carry any of the listed blocking tags.
                if (temp != null && !temp.tag.Equals("UnWalkableBox") && !temp.tag.Equals("PushBox")
                    && !temp.tag.Equals("Soldiers") && !temp.tag.Equals("EnemySoldiers") && !temp.tag.Equals("EnemyElephant")
                    && !temp.tag.Equals("EnemyHorse")
                    && !temp.tag.Equals("Cannon")
                    )
                {
                    // Gravity is off while the hero stands on a side face, since "down" there is
                    // not world -y.
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, 0, 1);
                    action move = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(move);

                    this.face_toward = FRONT;
                    this.head_toward = X_FORWARD;
                }
            }
            else if (this.face_toward == BACK)
            {
                //0f右下
                Vector3 Next = this.transform.position + new Vector3(step_size, -1, 0);
                Transform temp = FindTransformWithPos(Next);
                if (temp == null)
                {
                    body.useGravity = false;
                    // Example: at (0,1,0) on a box at (0,0,0), the hero moves to (1,1,0), rotates,
                    // then drops to (1,0,0), leaving the box at -x, matching head X.
                    action move = new action(TRANSLATE, new Vector3(step_size, 0, 0));
                    action_list.Enqueue(move);
                    Vector3 Center = new Vector3(0, 0, 1);
                    move = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(move);
                    move = new action(TRANSLATE, new Vector3(0, -1, 0));
                    action_list.Enqueue(move);

                    this.face_toward = BACK;
                    this.head_toward = X_FORWARD;
                }
            }
            else if (this.face_toward == LEFT)
            {
                //0f左上
                Vector3 Next = this.transform.position + new Vector3(0, 0, -step_size);
                Transform temp = FindTransformWithPos(Next);
                if (temp != null && !temp.tag.Equals("UnWalkableBox") && !temp.tag.Equals("PushBox")
                    && !temp.tag.Equals("Soldiers") && !temp.tag.Equals("EnemySoldiers") && !temp.tag.Equals("EnemyElephant")
                    && !temp.tag.Equals("EnemyHorse")
                    && !temp.tag.Equals("Cannon")
                    )
                {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(1, 0, 0);
                    action move = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(move);

                    this.face_toward = LEFT;
                    this.head_toward = Z_FORWARD;
                }
            }
            else if (this.face_toward == RIGHT)
            {
                //0f右下
                Vector3 Next = this.transform.position + new Vector3(0, -step_size, step_size);
                Transform temp = FindTransformWithPos(Next);
                if (temp == null)
                {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(1, 0, 0);
                    action move = new action(TRANSLATE, new Vector3(0, 0, step_size));
                    action_list.Enqueue(move);
                    move = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(move);
                    move = new action(TRANSLATE, new Vector3(0, -step_size, 0));
                    action_list.Enqueue(move);

                    this.face_toward = RIGHT;
                    this.head_toward = Z_FORWARD;
                }
            }
        }
        else if (this.head_toward == X_FORWARD)
        {
            if (this.face_toward == FRONT)
            {
                //90f、右下
                Vector3 Next = this.transform.position + new Vector3(-step_size, 1, 0);
                Transform temp = FindTransformWithPos(Next);
                if (temp == null)
                {
                    action move = new action(TRANSLATE, new Vector3(0, 1, 0));
                    action_list.Enqueue(move);
                    Vector3 Center = new Vector3(0, 0, 1);
                    move = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(move);
                    move = new action(TRANSLATE, new Vector3(-1, 0, 0));
                    action_list.Enqueue(move);

                    this.face_toward = FRONT;
                    this.head_toward = Y_FORWARD;
                    // Back on a top face, so world gravity applies again.
                    body.useGravity = true;
                }
            }
            else if (this.face_toward == BACK)
            {
                //90f左下
                Vector3 Next = this.transform.position + new Vector3(0, -1, 0);
                Transform temp = FindTransformWithPos(Next);
                if (temp != null && !temp.tag.Equals("UnWalkableBox") && !temp.tag.Equals("PushBox")
                    && !temp.tag.Equals("Soldiers") && !temp.tag.Equals("EnemySoldiers") && !temp.tag.Equals("EnemyElephant")
                    && !temp.tag.Equals("EnemyHorse")
                    && !temp.tag.Equals("Cannon")
                    )
                {
                    Vector3 Center = new Vector3(0, 0, 1);
                    action move = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(move);

                    this.face_toward = BACK;
                    this.head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
            else if (this.face_toward == LEFT)
            {
                //90f左上
                Vector3 Next = this.transform.position + new Vector3(0, 0, -step_size);
                Transform temp = FindTransformWithPos(Next);
                if (temp != null && !temp.tag.Equals("UnWalkableBox") && !temp.tag.Equals("PushBox")
                    && !temp.tag.Equals("Soldiers") && !temp.tag.Equals("EnemySoldiers") && !temp.tag.Equals("EnemyElephant")
                    && !temp.tag.Equals("EnemyHorse")
                    && !temp.tag.Equals("Cannon")
                    )
                {
                    body.useGravity = false;
                    // Rotating about world y turns the hero from the +x side toward the side that
                    // faces z.
                    Vector3 Center = new Vector3(0, 1, 0);
                    action move = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(move);

                    this.face_toward = BACK;
                    this.head_toward = Z_FORWARD;
                }
            }
            else if (this.face_toward == RIGHT)
            {
                //90f右下
                Vector3 Next = this.transform.position + new Vector3(-1, 0, 1);
                Transform temp = FindTransformWithPos(Next);
                if (temp == null)
                {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, 1, 0);
                    action move = new action(TRANSLATE, new Vector3(0, 0, step_size));
                    action_list.Enqueue(move);
                    move = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(move);
                    move = new action(TRANSLATE, new Vector3(-1, 0, 0));
                    action_list.Enqueue(move);

                    this.face_toward = FRONT;
                    this.head_toward = Z_FORWARD;
                }
            }
        }
        else if (this.head_toward == Z_FORWARD)
        {
            if (this.face_toward == FRONT)
            {
                //90f左上
                Vector3 Next = this.transform.position + new Vector3(-step_size, 0, 0);
                Transform temp = FindTransformWithPos(Next);
                if (temp != null && !temp.tag.Equals("UnWalkableBox") && !temp.tag.Equals("PushBox")
                    && !temp.tag.Equals("Soldiers") && !temp.tag.Equals("EnemySoldiers") && !temp.tag.Equals("EnemyElephant")
                    && !temp.tag.Equals("EnemyHorse")
                    && !temp.tag.Equals("Cannon")
                    )
                {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, 1, 0);
                    action move = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(move);

                    this.face_toward = RIGHT;
                    this.head_toward = X_FORWARD;
                }
            }
            else if (this.face_toward == BACK)
            {
                //-90f右下
                Vector3 Next = this.transform.position + new Vector3(step_size, 0, -step_size);
                Transform temp = FindTransformWithPos(Next);
                if (temp == null)
                {
                    body.useGravity = false;
                    Vector3 Center = new Vector3(0, 1, 0);
                    action move = new action(TRANSLATE, new Vector3(step_size, 0, 0));
                    action_list.Enqueue(move);
                    move = new action(ROTATE, Center, 90f);
                    action_list.Enqueue(move);
                    move = new action(TRANSLATE, new Vector3(0, 0, -step_size));
                    action_list.Enqueue(move);

                    this.face_toward = LEFT;
                    this.head_toward = X_FORWARD;
                }
            }
            else if (this.face_toward == LEFT)
            {
                //90f
                Vector3 Next = this.transform.position + new Vector3(0, 1, -step_size);
                Transform temp = FindTransformWithPos(Next);
                if (temp == null)
                {
                    Vector3 Center = new Vector3(1, 0, 0);
                    action move = new action(TRANSLATE, new Vector3(0, 1, 0));
                    action_list.Enqueue(move);
                    move = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(move);
                    move = new action(TRANSLATE, new Vector3(0, 0, -step_size));
                    action_list.Enqueue(move);

                    this.face_toward = LEFT;
                    this.head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
            else if (this.face_toward == RIGHT)
            {
                //-90f左下
                Vector3 Next = this.transform.position + new Vector3(0, -1, 0);
                Transform temp = FindTransformWithPos(Next);
                if (temp != null && !temp.tag.Equals("UnWalkableBox") && !temp.tag.Equals("PushBox")
                    && !temp.tag.Equals("Soldiers") && !temp.tag.Equals("EnemySoldiers") && !temp.tag.Equals("EnemyElephant")
                    && !temp.tag.Equals("EnemyHorse")
                    && !temp.tag.Equals("Cannon")
                    )
                {
                    Vector3 Center = new Vector3(1, 0, 0);
                    action move = new action(ROTATE, Center, -90f);
                    action_list.Enqueue(move);

                    this.face_toward = RIGHT;
                    this.head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
        }
    }
    /// <summary>
    /// Rotates at once, not through the queue, about the head axis by -90 times the face
    /// difference. Example: FRONT (1) to BACK (3) gives -180 degrees, and RIGHT (4) to FRONT (1)
    /// gives +270.
    /// </summary>
    void TurnFace(int Target)
    {
        Vector3 temp;
        temp = new Vector3();
        if (this.head_toward == Y_FORWARD)
        {
            temp = new Vector3(0, 1, 0);
        }
        else if (this.head_toward == X_FORWARD)
        {
            temp = new Vector3(1, 0, 0);
        }
        else if (this.head_toward == Z_FORWARD)
        {
            temp = new Vector3(0, 0, 1);
        }
        // The positive world axis of the current head is used as the turning axis.
        this.transform.Rotate(temp, -90 * (Target - this.face_toward), Space.World);
        this.face_toward = Target;
    }

    /// <summary>
    /// True only when NextPos is empty and the cell one step below it along the head axis holds a
    /// box not tagged UnWalkableBox. Example: head Y at (0,1,0) pressing W checks (-1,1,0) for
    /// emptiness and (-1,0,0) for support. It returns false for any head value other than the three
    /// handled.
    /// </summary>
    bool IsWalkable(Vector3 NextPos) {
        bool res = false, res2 = false;
        if (this.head_toward == Y_FORWARD)
        {
            //引下
            Transform temp = FindTransformWithPos(NextPos - new Vector3(0, step_size, 0));
            if (temp != null && !temp.tag.Equals("UnWalkableBox"))
            {
                res = true;
            }
            
            //前进
            temp = FindTransformWithPos(NextPos);
            if (temp == null)
            {
                res2 = true;
            }
        }
        else if (this.head_toward == Z_FORWARD)
        {
            //引下
            Transform temp = FindTransformWithPos(NextPos - new Vector3(0, 0, step_size));
            if (temp != null && !temp.tag.Equals("UnWalkableBox"))
            {
                res = true;
            }
            
            //前进
            temp = FindTransformWithPos(NextPos);
            if (temp == null)
            {
                res2 = true;
            }
        }
        else if (this.head_toward == X_FORWARD)
        {
            //引下
            Transform temp = FindTransformWithPos(NextPos - new Vector3(step_size, 0, 0));
            if (temp != null && !temp.tag.Equals("UnWalkableBox"))
            {
                res = true;
            }
            
            //前进
            temp = FindTransformWithPos(NextPos);
            if (temp == null)
            {
                res2 = true;
            }
        }
        return res2 && res;
    }
    
    /// <summary>
    /// Copies the "UnWalkableBox" tag from the tagged root onto each of its active descendants, so
    /// IsWalkable refuses single boxes and not just the root.
    /// </summary>
    void AddTags()
    {
        GameObject temp = GameObject.FindWithTag("UnWalkableBox");
        Transform[] boxs = temp.GetComponentsInChildren<Transform>();
        foreach (Transform box in boxs)
        {
            box.tag = "UnWalkableBox";
        }
    }

    /// <summary>
    /// Same two-pass gathering as ChessMove: count per tag, then copy at running offsets; each tag
    /// must be present in the scene.
    /// </summary>
    void GetAllBoxs()//获取所有物体坐标
    {
        string[] tags = {"UnWalkableBox", "Box", "Box1", "Box2", "PushBoxs" };
        int len = 0;
        int sum = 0;
        for (int i = 0; i < tags.Length; i++) {
            GameObject temp = GameObject.FindWithTag(tags[i]);
            Transform[] all_son = temp.GetComponentsInChildren<Transform>();
            sum += all_son.Length;
        }
        all_boxs = new Transform[sum];

        for (int i = 0; i < tags.Length; i++) {
            GameObject temp = GameObject.FindWithTag(tags[i]);
            Transform[] all_son = temp.GetComponentsInChildren<Transform>();
            for (int j = 0; j < all_son.Length; j++)
            {
                all_boxs[j + len] = all_son[j];
            }
            len += all_son.Length;
        }
    }

    /// <summary>
    /// Like ChessMove's lookup, but also skips any transform whose own tag is Box1 or Box2, so
    /// those act as neither obstacle nor support for the hero.
    /// </summary>
    Transform FindTransformWithPos(Vector3 pos)
    {
        float d;
        for (int i = 0; i < all_boxs.Length; i++)
        {
            d = Vector3.Distance(pos, all_boxs[i].position);
            if (d < 0.1)
            {
                if (all_boxs[i].tag.Equals("Box1"))
                    continue;
                if (all_boxs[i].tag.Equals("Box2"))
                    continue;
                if (!all_boxs[i].gameObject.activeSelf)
                    continue;
                return all_boxs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Acts only when hero_state differs from the last state played, so a clip is restarted only on
    /// a change. The "HeroModel" object is looked up on every change.
    /// </summary>
    void JudgeAnimotion()
    {
        if (Global.hero_state != LastAnimotion)
        {
            Animation anim = GameObject.FindGameObjectWithTag("HeroModel").GetComponent<Animation>();
            if (Global.hero_state == Global.IDLE || Global.hero_state == Global.IDLE2)
            {
                foreach (AnimationState state in anim)
                {
                    state.speed = 0.5f;
                }
            }
            else if (Global.hero_state == Global.Walking)
            {
                foreach (AnimationState state in anim)
                {
                    state.speed = 1.5f;
                }
            }else if (Global.hero_state == Global.Push)
            {
                // Entering Push freezes Update for 10 frames through the pushtime countdown.
                this.pushtime = 10;
                foreach (AnimationState state in anim)
                {
                    state.speed = 1.5f;
                }
            }
            // Global.MyAnimotions is indexed by the state value, so each state constant must be a
            // valid index into it.
            anim.Play(Global.MyAnimotions[Global.hero_state]);
            LastAnimotion = Global.hero_state;
        }
    }
}
/// <summary>
/// Holds one static array, shared by every caller and tied to no scene object.
/// </summary>
public class G3PushGlobal
{
    public static Transform[] all_boxs;
   

}
