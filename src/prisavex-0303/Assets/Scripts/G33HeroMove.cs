/*
 * Moves the hero one grid cell per key press over the surfaces of a block level. The hero can walk
 * on the floor and also on walls facing along x or z. head_toward records which surface normal the
 * hero stands on and face_toward its heading on that surface. WASD first turns the hero, then
 * queues a translate if IsWalkable allows it, and otherwise asks TrySkip to queue a climb or an
 * edge wrap. Update plays the queued actions frame by frame with the rigidbody kinematic. New keys
 * are read only once the queue is empty and a short cooldown has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class G33HeroMove : MonoBehaviour
{
    /// <summary>
    /// Axis of the surface normal the hero stands on. It selects the step offsets, the support
    /// check in IsWalkable and the TurnFace axis.
    /// </summary>
    private const int Y_FORWARD = 0;
    private const int Z_FORWARD = 1;
    private const int X_FORWARD = 2;

    /// <summary>
    /// TurnFace turns by -90 degrees per unit of difference between these values, so their order
    /// defines the turning direction.
    /// </summary>
    private const int FRONT = 1;
    private const int LEFT = 2;
    private const int BACK = 3;
    private const int RIGHT = 4;

    private const int TRANSLATE = 0;
    private const int ROTATE = 1;

    private const float step_size = 1.0f;

    private int head_toward;

    private int face_toward = RIGHT;

    private Transform[] all_boxs;

    private Rigidbody body;

    /*------动画部分-----*/
    private int LastAnimotion = -1;

    /*------动作执行部分------*/
    private const int FREQUENCY = 20;
    /// <summary>
    /// Actions are consumed by Update one at a time. TrySkip may enqueue up to three for a single
    /// edge wrap.
    /// </summary>
    private Queue<action> action_list = new Queue<action>();

    /*------接受命令限制--------*/
    private const int StopFrequency = 5;
    /// <summary>
    /// Idle frames left to ignore before keys are read again. It is set after each queued step and
    /// only counts down once the queue is empty.
    /// </summary>
    private int NotReceiveCmd;

    private void Start()
    {
        head_toward = Y_FORWARD;
        // Z_FORWARD has value 1, the same as FRONT, so the hero starts with the FRONT heading.
        face_toward = Z_FORWARD;
        GetAllBoxs();
        
        AddTags();
        body = GetComponent<Rigidbody>();

        // Changes gravity for the whole physics scene, not just this hero.
        Physics.gravity = new Vector3(0, -50, 0);
        NotReceiveCmd = 0;

        Global.hero_state = Global.IDLE2;
        LastAnimotion = -1;

    }
    private void Update()
    {
        // The animation is checked before hero_state is updated below, so a state change is shown
        // one frame later.
        JudgeAnimotion();
        if (action_list.Count != 0)
        {
            // Kinematic while scripted motion plays, so physics cannot push against the per-frame
            // Translate and Rotate calls.
            body.isKinematic = true;
            action_list.Peek().execute(transform);
            if (action_list.Peek().undo_times == 0)
            {
                action_list.Dequeue();
            }

            Global.hero_state = Global.Walking;
        }
        else
        {
            Global.hero_state = Global.IDLE2;
            // When idle the body is physical again, so it can fall under gravity wherever
            // useGravity is still on.
            body.isKinematic = false;

            if (NotReceiveCmd > 0)
            {
                NotReceiveCmd--;
                return;
            }

           
            // On the floor W steps -x, on an x-facing wall it steps +y, and on a z-facing wall it
            // steps -x. The turn happens even when the step is then refused.
            if(Input.GetKeyDown(KeyCode.W))
            {
                TurnFace(FRONT);
                Vector3 offset = new Vector3(0, 0, 0);
                if (head_toward == Y_FORWARD)
                {
                    offset = new Vector3(-step_size, 0, 0);
                }else if(head_toward == X_FORWARD)
                {
                    offset = new Vector3(0, step_size, 0);
                }else if(head_toward == Z_FORWARD)
                {
                    offset = new Vector3(-step_size, 0, 0);
                }

                // Checked from the current position, since nothing is queued when keys are read.
                if (IsWalkable(transform.position + offset))
                {
                    action Go = new action(TRANSLATE, offset);
                    action_list.Enqueue(Go);
                    NotReceiveCmd = StopFrequency;
                }
                else
                {
                    // TrySkip sets no cooldown, so keys are accepted again as soon as its actions
                    // finish.
                    TrySkip();
                }
            }

            // S mirrors W: +x on the floor and on z-walls, -y on x-walls.
            if (Input.GetKeyDown(KeyCode.S))
            {
                TurnFace(BACK);
                Vector3 offset = new Vector3(0, 0, 0);
                if (head_toward == Y_FORWARD)
                {
                    offset = new Vector3(step_size, 0, 0);
                } else if(head_toward == X_FORWARD)
                {
                    offset = new Vector3(0, -step_size, 0);
                }else if(head_toward == Z_FORWARD)
                {
                    offset = new Vector3(step_size, 0, 0);
                }

                if (IsWalkable(transform.position + offset))
                {
                    action Go = new action(TRANSLATE, offset);
                    action_list.Enqueue(Go);
                    NotReceiveCmd = StopFrequency;
                } else
                {
                    TrySkip();
                }
            }

            // A steps -z on the floor and on x-walls, and +y on z-walls.
            if(Input.GetKeyDown(KeyCode.A))
            {
                TurnFace(LEFT);
                Vector3 offset = new Vector3(0, 0, 0);
                if (head_toward == Y_FORWARD)
                {
                    offset = new Vector3(0, 0, -step_size);
                }
                else if (head_toward == X_FORWARD)
                {
                    offset = new Vector3(0, 0, -step_size);
                }
                else if (head_toward == Z_FORWARD)
                {
                    offset = new Vector3(0, step_size, 0);
                }
                if (IsWalkable(transform.position + offset))
                {
                    action Go = new action(TRANSLATE, offset);
                    action_list.Enqueue(Go);
                    NotReceiveCmd = StopFrequency;
                }
                else
                {
                    TrySkip();
                }
            }

            // D mirrors A: +z on the floor and on x-walls, -y on z-walls.
            if(Input.GetKeyDown(KeyCode.D))
            {
                TurnFace(RIGHT);
                Vector3 offset = new Vector3(0, 0, 0);
                if(head_toward == Y_FORWARD)
                {
                    offset = new Vector3(0, 0, step_size);
                }else if(head_toward == X_FORWARD)
                {
                    offset = new Vector3(0, 0, step_size);
                }else if(head_toward == Z_FORWARD)
                {
                    offset = new Vector3(0, -step_size, 0);
                }

                if (IsWalkable(transform.position + offset))
                {
                    action Go = new action(TRANSLATE, offset);
                    action_list.Enqueue(Go);
                    NotReceiveCmd = StopFrequency;
                }
                else
                {
                    TrySkip();
                }
            }
        }  

    }

    /// <summary>
    /// Runs when a step is refused and tries to change the surface. If a walkable block fills the
    /// cell ahead, a single 90 degree turn stands the hero on its face. If the cell ahead and one
    /// step down is empty, the hero wraps over the edge: forward, turn, then down. If neither test
    /// passes, nothing is queued. Both head and face are updated at enqueue time, so the next key
    /// press uses the new surface.
    /// </summary>
    private void TrySkip()
    {
        if (head_toward == Y_FORWARD)
        {
            if (face_toward == FRONT)
            {
                Vector3 target = transform.position + new Vector3(-step_size, 0, 0);
                Transform tfm = FindTransformWithPos(target);
                if(tfm != null && !tfm.tag.Equals("UnWalkableBox"))
                {
                    body.useGravity = false;
                    Vector3 Z_TURN = new Vector3(0, 0, 1);
                    action turn = new action(ROTATE, Z_TURN, -90);
                    action_list.Enqueue(turn);
                    face_toward = FRONT;
                    head_toward = X_FORWARD;
                }
            } else if(face_toward == BACK)
            {
                // Edge wrap example: at (0,1,0) with no block at (1,0,0), the hero moves to
                // (1,1,0), turns, then drops to (1,0,0). There the block at (0,0,0) lies in -x,
                // matching the X_FORWARD support check.
                Vector3 target = transform.position + new Vector3(step_size, -step_size, 0);
                Transform tfm = FindTransformWithPos(target);
                if(tfm == null)
                {
                    body.useGravity = false;
                    action go = new action(TRANSLATE, new Vector3(step_size ,0, 0));
                    action_list.Enqueue(go);
                    Vector3 Z_TURN = new Vector3(0, 0, 1);
                    action turn = new action(ROTATE, Z_TURN, -90);
                    action_list.Enqueue(turn);
                    go = new action(TRANSLATE, new Vector3(0, -step_size, 0));
                    action_list.Enqueue(go);
                    face_toward = BACK;
                    head_toward = X_FORWARD;
                }
            }else if(face_toward == LEFT)
            {
                Vector3 target = transform.position + new Vector3(0, 0, -step_size);
                Transform tfm = FindTransformWithPos(target);
                if(tfm!=null && !tfm.tag.Equals("UnWalkableBox"))
                {
                    body.useGravity = false;
                    Vector3 X_TURN = new Vector3(1, 0, 0);
                    action turn = new action(ROTATE, X_TURN, 90);
                    action_list.Enqueue(turn);
                    face_toward = LEFT;
                    head_toward = Z_FORWARD;
                }
            }else if(face_toward == RIGHT)
            {
                Vector3 target = transform.position + new Vector3(0, -step_size, step_size);
                Transform tfm = FindTransformWithPos(target);
                if(tfm == null)
                {
                    body.useGravity = false;
                    action go, turn;
                    go = new action(TRANSLATE, new Vector3(0, 0 ,step_size));
                    action_list.Enqueue(go);
                    Vector3 X_TURN = new Vector3(1, 0, 0);
                    turn = new action(ROTATE, X_TURN, 90);
                    action_list.Enqueue(turn);
                    go = new action(TRANSLATE, new Vector3(0, -step_size, 0));
                    action_list.Enqueue(go);
                    face_toward = RIGHT;
                    head_toward = Z_FORWARD;
                }
            }
        } else if (head_toward == X_FORWARD)
        {
            if(face_toward == FRONT)
            {
                // Top edge of an x-facing wall: the cell above the supporting block must be empty.
                // The hero rises, turns and steps -x onto the top, and gravity is turned back on
                // because the hero is on a floor again.
                Vector3 target = transform.position + new Vector3(-step_size, step_size, 0);
                Transform tfm = FindTransformWithPos(target);
                if(tfm == null)
                {
                    action go, turn;
                    go = new action(TRANSLATE, new Vector3(0, step_size, 0));
                    action_list.Enqueue(go);
                    Vector3 Z_TURN = new Vector3(0, 0, 1);
                    turn = new action(ROTATE, Z_TURN, 90);
                    action_list.Enqueue(turn);
                    go = new action(TRANSLATE, new Vector3(-step_size, 0, 0));
                    action_list.Enqueue(go);
                    face_toward = FRONT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }else if(face_toward == BACK)
            {
                Vector3 target = transform.position + new Vector3(0, -step_size, 0);
                Transform tfm = FindTransformWithPos(target);
                if(tfm != null && !tfm.tag.Equals("UnWalkableBox"))
                {
                    Vector3 Z_TURN = new Vector3(0, 0, 1);
                    action turn = new action(ROTATE, Z_TURN, 90);
                    action_list.Enqueue(turn);
                    face_toward = BACK;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }else if(face_toward == LEFT)
            {
                Vector3 target = transform.position + new Vector3(0, 0, -step_size);
                Transform tfm = FindTransformWithPos(target);
                if(tfm != null && !tfm.tag.Equals("UnWalkableBox"))
                {
                    // Turning from an x-facing wall onto a z-facing wall keeps gravity off. The
                    // new face value is the heading that matches the new surface's key offsets.
                    body.useGravity = false;
                    Vector3 Y_TURN = new Vector3(0, 1, 0);
                    action turn = new action(ROTATE, Y_TURN, -90);
                    action_list.Enqueue(turn);
                    face_toward = BACK;
                    head_toward = Z_FORWARD;
                }
            }else if(face_toward == RIGHT)
            {
                Vector3 target = transform.position + new Vector3(-step_size, 0, step_size);
                Transform tfm = FindTransformWithPos(target);
                if(tfm == null)
                {
                    body.useGravity = false;
                    Vector3 Y_TURN = new Vector3(0, 1, 0);
                    action go = new action(TRANSLATE, new Vector3(0, 0, step_size));
                    action_list.Enqueue(go);
                    action turn = new action(ROTATE, Y_TURN, -90);
                    action_list.Enqueue(turn);
                    go = new action(TRANSLATE, new Vector3(-step_size, 0, 0));
                    action_list.Enqueue(go);
                    face_toward = FRONT;
                    head_toward = Z_FORWARD;
                }
            }
        } else if(head_toward == Z_FORWARD)
        {
            if(face_toward == FRONT)
            {
                Vector3 target = transform.position + new Vector3(-step_size, 0, 0);
                Transform tfm = FindTransformWithPos(target);
                if(tfm!=null && !tfm.tag.Equals("UnWalkableBox"))
                {
                    body.useGravity = false;
                    Vector3 Y_TURN = new Vector3(0, 1, 0);
                    action turn = new action(ROTATE, Y_TURN, 90);
                    action_list.Enqueue(turn);
                    face_toward = RIGHT;
                    head_toward = X_FORWARD;
                }
            }else if(face_toward == BACK)
            {
                Vector3 target = transform.position + new Vector3(step_size, 0, -step_size);
                Transform tfm = FindTransformWithPos(target);
                if(tfm == null)
                {
                    body.useGravity = false;
                    Vector3 Y_TURN = new Vector3(0, 1, 0);
                    action go = new action(TRANSLATE, new Vector3(step_size, 0, 0));
                    action_list.Enqueue(go);
                    action turn = new action(ROTATE, Y_TURN, 90);
                    action_list.Enqueue(turn);
                    go = new action(TRANSLATE, new Vector3(0, 0, -step_size));
                    action_list.Enqueue(go);
                    face_toward = LEFT;
                    head_toward = X_FORWARD;
                }
            }else if(face_toward == LEFT)
            {
                Vector3 target = transform.position + new Vector3(0, step_size, -step_size);
                Transform tfm = FindTransformWithPos(target);
                if(tfm == null)
                {
                    Vector3 X_TURN = new Vector3(1, 0, 0);
                    action go = new action(TRANSLATE, new Vector3(0, step_size, 0));
                    action_list.Enqueue(go);
                    action turn = new action(ROTATE, X_TURN, -90);
                    action_list.Enqueue(turn);
                    go = new action(TRANSLATE, new Vector3(0, 0, -step_size));
                    action_list.Enqueue(go);
                    face_toward = LEFT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }else if(face_toward == RIGHT)
            {
                Vector3 target = transform.position + new Vector3(0, -step_size, 0);
                Transform tfm = FindTransformWithPos(target);
                if(tfm!=null && !tfm.tag.Equals("UnWalkableBox"))
                {
                    Vector3 X_TURN = new Vector3(1, 0, 0);
                    action turn = new action(ROTATE, X_TURN, -90);
                    action_list.Enqueue(turn);
                    face_toward = RIGHT;
                    head_toward = Y_FORWARD;
                    body.useGravity = true;
                }
            }
        }
    }

    /// <summary>
    /// Turns about the current surface normal by -90*(Target-face_toward) degrees, immediately
    /// rather than through the queue. From FRONT(1) to RIGHT(4) that is -270, which equals +90. The
    /// same key twice gives 0.
    /// </summary>
    private void TurnFace(int Target)
    {
        Vector3 NormalAxis = new Vector3();
        if(head_toward == Y_FORWARD)
        {
            NormalAxis = new Vector3(0, 1, 0);
        } else if(head_toward == X_FORWARD)
        {
            NormalAxis = new Vector3(1, 0, 0);
        }
        else if(head_toward == Z_FORWARD)
        {
            NormalAxis = new Vector3(0, 0, 1);
        }
        transform.Rotate(NormalAxis, -90*(Target - face_toward), Space.World);
        face_toward = Target;
    }

   

    /// <summary>
    /// A step needs a supporting block one unit back along the surface normal that is not
    /// UnWalkableBox, and an empty target cell. On the floor, moving to (2,1,4) needs a block at
    /// (2,0,4) and nothing at (2,1,4).
    /// </summary>
    private bool IsWalkable(Vector3 NextPos)
    {
        bool NoUnwakable = false, NoWall = false;
        if(head_toward == Y_FORWARD)
        {
            Transform Under = FindTransformWithPos(NextPos - new Vector3(0, 1, 0));
            if (Under != null && !Under.tag.Equals("UnWalkableBox"))
            {
                NoUnwakable = true;
            }
            Transform tfm = FindTransformWithPos(NextPos);
            if(tfm == null) // 在地图中找不到地板方块
            {
                NoWall = true;
            }
        }else if(head_toward == Z_FORWARD)
        {
            Transform Raw = FindTransformWithPos(NextPos - new Vector3(0, 0, 1));
            if (Raw != null && !Raw.tag.Equals("UnWalkableBox"))
            {
                NoUnwakable = true;
            }
            Transform tfm = FindTransformWithPos(NextPos);
            if (tfm == null) { NoWall = true; }
        }else if(head_toward == X_FORWARD)
        {
            Transform Field = FindTransformWithPos(NextPos - new Vector3(1, 0, 0));
            if (Field != null && !Field.tag.Equals("UnWalkableBox"))
            {
                NoUnwakable = true;
            }
            Transform tfm = FindTransformWithPos(NextPos);
            if (tfm == null) { NoWall = true; }
        }

        return NoWall && NoUnwakable;
    }

    /// <summary>
    /// Copies the parent's tag to every transform under it, so a single block found by position can
    /// be recognised by its own tag. all_boxs holds references, so retagging after GetAllBoxs still
    /// shows in the searches.
    /// </summary>
    private void AddTags()
    {
        GameObject unwalkableBox = GameObject.FindWithTag("UnWalkableBox");
        Transform[] childrens = unwalkableBox.GetComponentsInChildren<Transform>();
        foreach (Transform ch in childrens)
        {
            ch.tag = "UnWalkableBox";
        }
    }

    /// <summary>
    /// Two passes over the tagged parents: count, allocate, then fill at a running offset. Each
    /// parent and its children land in one contiguous range. Every tag must exist in the scene, or
    /// FindWithTag returns null and the next call throws.
    /// </summary>
    private void GetAllBoxs()
    {
        string[] Tags = new string[] { "Box", "0303Box1", "0303Box2","UnWalkableBox" };
        int index = 0, Number = 0;

        for(int i = 0; i < Tags.Length; i++)
        {
            GameObject parents = GameObject.FindWithTag(Tags[i]);
            Transform[] childrens = parents.GetComponentsInChildren<Transform>();
            Number += childrens.Length;
        }
        all_boxs = new Transform[Number];
        for(int i = 0; i < Tags.Length; i++)
        {
            GameObject parents = GameObject.FindWithTag(Tags[i]);
            Transform[] childrens = parents.GetComponentsInChildren<Transform>();
            for(int j = 0; j < childrens.Length; j++)
            {
                all_boxs[j + index] = childrens[j];
            }
            index += childrens.Length;
        }
    }
    /// <summary>
    /// Returns the first block within 0.1 of pos, including inactive ones, because, unlike the
    /// cannon's search, nothing is filtered here.
    /// </summary>
    private Transform FindTransformWithPos(Vector3 pos)
    {
        for(int i = 0; i < all_boxs.Length; i++)
        {
            if(Vector3.Distance(pos, all_boxs[i].position) < 0.1)
            {
                return all_boxs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Restarts a clip only when hero_state changes; LastAnimotion of -1 forces the first play. The
    /// HeroModel object is looked up on each change, and the clip name comes from
    /// Global.MyAnimotions indexed by the state.
    /// </summary>
    private void JudgeAnimotion()
    {
        if(Global.hero_state != LastAnimotion)
        {
            Animation animation = GameObject.FindGameObjectWithTag("HeroModel").GetComponent<Animation>();
            animation.Play(Global.MyAnimotions[Global.hero_state]);
            LastAnimotion = Global.hero_state;
        }
    }

    /// <summary>
    /// One queued motion spread over FREQUENCY (20) frames. Progress is per frame and not scaled by
    /// Time.deltaTime.
    /// </summary>
    public class action
    {
        private int type;
        private Vector3 step_or_center;
        public int undo_times;
        private float angle;
        public action(int type, Vector3 offset)
        {
            this.type = type;
            step_or_center = offset;
            undo_times = FREQUENCY;
            angle = 0;
        }
        public action(int type, Vector3 center, float angle)
        {
            this.type = type;
            step_or_center = center;
            undo_times = FREQUENCY;
            this.angle = angle;
        }

        /// <summary>
        /// Each call applies 1/20 of the motion in world space: a -90 degree turn rotates -4.5
        /// degrees per frame about the given axis, and a 1 unit step moves 0.05.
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

    
}
