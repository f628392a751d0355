/*
 * Moves the hero one grid cell per key press over a world of unit boxes, including onto walls and
 * around edges. Update first plays queued actions, a twentieth per frame with the rigidbody
 * kinematic, and reads WASD only once the queue is empty and a short cooldown has run out. Each
 * key turns the hero with TurnFace, then either queues a one-cell step that IsWalkable approved or
 * lets TrySkip queue a climb or edge wrap. head_toward and face_toward are the state all of these
 * share, and Start must fill all_boxs before any lookup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroMoveTemp : MonoBehaviour
{
    /// <summary>
    /// A motion spread over FREQUENCY frames: either a translation whose step_or_center is the
    /// whole offset, or a rotation whose step_or_center is the world axis and whose angle is the
    /// whole turn in degrees. undo_times counts the frames still to run.
    /// </summary>
    public class action{
        int type;//0 for translate, 1 for rotate
        Vector3 step_or_center;
        public int undo_times;
        float angle;

        public action(int type, Vector3 offset){
            this.type = type;
            this.step_or_center = offset;
            this.undo_times = HeroMoveTemp.FREQUENCY;
            this.angle = 0.0f;
        }

        public action(int type, Vector3 center, float angle){
            this.type = type;
            this.step_or_center = center;
            this.undo_times = HeroMoveTemp.FREQUENCY;
            this.angle = angle;
        }

        /// <summary>
        /// Applies one frame's share and counts down: over 20 calls a (0,1,0) offset moves 0.05 per
        /// call and a -90 turn moves -4.5 degrees per call. In world space, Rotate turns the hero
        /// about its own pivot along the given axis.
        /// </summary>
        public void execute(Transform hero){
            this.undo_times--;
            if(this.type==0)
                hero.Translate(this.step_or_center/HeroMoveTemp.FREQUENCY, Space.World);
            else
                hero.Rotate(this.step_or_center, this.angle/HeroMoveTemp.FREQUENCY, Space.World);

        }
    }

    const int Y_FORWARD = 0;
    const int Z_FORWARD = 1;
    const int X_FORWARD = 2;
    const int FRONT = 1;
    const int LEFT = 2;
    const int BACK = 3;
    const int RIGHT = 4;
    const int TRANSLATE = 0;
    const int ROTATE = 1;

    /// <summary>
    /// The world axis that is the hero's up: Y_FORWARD puts the ground at -Y, X_FORWARD at -X and
    /// Z_FORWARD at -Z, as the ground checks in IsWalkable show.
    /// </summary>
    int head_toward;
    /// <summary>
    /// Facing code as set by TurnFace; Start replaces this initializer with FRONT. The codes FRONT
    /// to RIGHT are consecutive, and TurnFace relies on that to compute its angle.
    /// </summary>
    int face_toward = RIGHT;
    const float step_size=1.0f;
    int LastAnimotion = -1;

    /// <summary>
    /// Pending motions. Only the front one runs each frame, so the translate, rotate and translate
    /// of an edge wrap play in sequence.
    /// </summary>
    Queue<action> action_list = new Queue<action>();
    /// <summary>
    /// Every box transform the hero can stand on or bump into. GetAllBoxs fills it once, and
    /// FindTransformWithPos scans it.
    /// </summary>
    Transform[] all_boxs;

    Rigidbody body;
    /// <summary>
    /// Frames per action, and also the divisor in action.execute, so changing it changes how long a
    /// motion takes but not how far it goes.
    /// </summary>
    const int FREQUENCY = 20;
    /// <summary>
    /// Idle frames to wait after a queued step before keys are read again.
    /// </summary>
    const int StopFrequency = 5;
    int NotReceiveCmd;   //这个变量用来禁止持续性输入

    



    void Start()
    {
        head_toward = Y_FORWARD;
        face_toward = FRONT;
        // GetAllBoxs runs before AddTags because once the children are retagged,
        // FindWithTag("UnWalkableBox") could return a child box instead of the group parent and
        // collect only that box's subtree.
        GetAllBoxs();
        AddTags();
        body = GetComponent<Rigidbody>();
        // Physics.gravity is global, so this stronger pull acts on every rigidbody in the scene,
        // not just the hero.
        Physics.gravity = new Vector3(0f, -50f, 0f);
        this.NotReceiveCmd = 0;
        Global.hero_state = Global.IDLE;
        LastAnimotion = -1;
    }


    void Update()
    {
        // This runs before the current frame sets hero_state, so the animation follows the state
        // from the previous frame.
        JudgeAnimotion();
        if (action_list.Count != 0)
        {
            // The body stays kinematic while scripted motion runs, so gravity and collisions can't
            // push the hero off the grid mid-step. For the same reason, gravity changes made by
            // TrySkip only take effect once the queue empties.
            this.body.isKinematic = true; //运动学刚体，不考虑受力
            action_list.Peek().execute(this.transform);
            // The test comes after execute, so an action is removed right after its twentieth
            // frame and the next one starts on the following frame.
            if (action_list.Peek().undo_times == 0)
                action_list.Dequeue();
            Global.hero_state = Global.Walking;
            // Returning here skips both input and the cooldown. Keys pressed during a motion are
            // ignored, and the cooldown only starts counting once the queue is empty.
            return;
        }
        Global.hero_state = Global.IDLE2;
        this.body.isKinematic=false;

        // After a step the hero waits StopFrequency more frames: 20 moving frames plus 5 idle
        // ones, about 25 frames between steps.
        if (NotReceiveCmd > 0)
        {
            NotReceiveCmd--;
            return;
        }

        // Each key is tested on its own, so presses in the same frame can each queue a move. The
        // offsets are world vectors picked per up axis; with head Y_FORWARD, for example, W moves
        // along -X and S along +X.
        if (Input.GetKeyDown(KeyCode.W))
        {
            this.TurnFace(FRONT);
            Vector3 NextPos = new Vector3(0, 0, 0);
            if(head_toward == Y_FORWARD)
                NextPos = new Vector3(-1, 0, 0);
            else if(head_toward == X_FORWARD)
                NextPos = new Vector3(0, 1, 0);
            else if(head_toward == Z_FORWARD)
                NextPos = new Vector3(-1, 0, 0);
            // The target is measured from the current position. The step is queued only if ground
            // lies beyond it and nothing blocks it.
            if (IsWalkable(this.transform.position + NextPos)){
                action act = new action(TRANSLATE, NextPos);
                action_list.Enqueue(act);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                // A blocked or groundless step is not simply dropped: TrySkip tries to climb a
                // wall ahead or wrap over the edge below instead.
                TrySkip();
            }
            
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            this.TurnFace(BACK);
            Vector3 NextPos = new Vector3(0, 0, 0);
            if(head_toward == Y_FORWARD)
                NextPos = new Vector3(1, 0, 0);
            else if(head_toward == X_FORWARD)
                NextPos = new Vector3(0, -1, 0);
            else if(head_toward == Z_FORWARD)
                NextPos = new Vector3(1, 0, 0);
            if (IsWalkable(this.transform.position + NextPos)){
                action act = new action(TRANSLATE, NextPos);
                action_list.Enqueue(act);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                TrySkip();
            }
            
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            this.TurnFace(LEFT);
            Vector3 NextPos = new Vector3(0, 0, 0);
            // With head Z_FORWARD, A and D move along Y instead of Z, because Z is then the up
            // axis.
            if(head_toward == Y_FORWARD)
                NextPos = new Vector3(0, 0, -1);
            else if(head_toward == X_FORWARD)
                NextPos = new Vector3(0, 0, -1);
            else if(head_toward == Z_FORWARD)
                NextPos = new Vector3(0, 1, 0);
            if (IsWalkable(this.transform.position + NextPos)){
                action act = new action(TRANSLATE, NextPos);
                action_list.Enqueue(act);
                NotReceiveCmd = StopFrequency;
            }
            else
            {
                TrySkip();
            }
          
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            this.TurnFace(RIGHT);
            Vector3 NextPos = new Vector3(0, 0, 0);
            if(head_toward == Y_FORWARD)
                NextPos = new Vector3(0, 0, 1);
            else if (head_toward == X_FORWARD)
                NextPos = new Vector3(0, 0, 1);
            else if(head_toward == Z_FORWARD)
                NextPos = new Vector3(0, -1, 0);
            if (IsWalkable(this.transform.position + NextPos)){
                action act = new action(TRANSLATE, NextPos);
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
    /// Covers the twelve pairs of up axis and facing, and two patterns recur. If a walkable box
    /// sits directly ahead, one 90 degree rotate makes it the new ground; if the cell ahead and one
    /// below is empty, a translate ahead, a rotate and a translate down carry the hero over the
    /// outer edge. Each case sets head_toward, and rewrites face_toward where the facing code must
    /// change for the new axis. Gravity goes off whenever the new up axis is X or Z and back on for
    /// Y; when no case applies, nothing is queued.
    /// </summary>
    void TrySkip(){
        if(head_toward == Y_FORWARD){
            if(face_toward == FRONT){
                // With head Y_FORWARD, ahead for FRONT is -X. A box at the same height there
                // becomes the ground after turning -90 degrees about Z, which makes +X the new up.
                Vector3 edge = this.transform.position + new Vector3(-1, 0, 0);
                Transform t = FindTransformWithPos(edge);
                if(t != null && !t.tag.Equals("UnWalkableBox")){
                    this.body.useGravity = false;
                    Vector3 center = new Vector3(0, 0, 1);
                    action act = new action(ROTATE, center, -90);
                    action_list.Enqueue(act);
                    face_toward = FRONT;
                    head_toward = X_FORWARD;
                }
            }else if(face_toward == BACK){
                // (1,-1,0) is the cell ahead (+X) and one below. Example: hero at (0,1,0) on box
                // (0,0,0) moves to (1,1,0), turns, then drops to (1,0,0), so its ground (0,0,0) is
                // now on its -X side.
                Vector3 edge = this.transform.position + new Vector3(1, -1, 0);
                Transform t = FindTransformWithPos(edge);
                if(t == null){
                    this.body.useGravity = false;
                    action act = new action(TRANSLATE, new Vector3(1, 0, 0));
                    action_list.Enqueue(act);
                    Vector3 center = new Vector3(0, 0, 1);
                    act = new action(ROTATE, center, -90);
                    action_list.Enqueue(act);
                    act = new action(TRANSLATE, new Vector3(0, -1, 0));
                    action_list.Enqueue(act);
                    face_toward = BACK;
                    head_toward = X_FORWARD;
                }
            }else if(face_toward == LEFT){
                Vector3 edge = this.transform.position + new Vector3(0, 0, -1);
                Transform t = FindTransformWithPos(edge);
                if(t != null && !t.tag.Equals("UnWalkableBox")){
                    this.body.useGravity = false;
                    Vector3 center = new Vector3(1, 0, 0);
                    action act = new action(ROTATE, center, 90);
                    action_list.Enqueue(act);
                    face_toward = LEFT;
                    head_toward = Z_FORWARD;
                }
            }else if(face_toward == RIGHT){
                Vector3 edge = this.transform.position + new Vector3(0, -1, 1);
                Transform t = FindTransformWithPos(edge);
                if(t == null){
                    this.body.useGravity = false;
                    Vector3 center = new Vector3(1, 0, 0);
                    action act = new action(TRANSLATE, new Vector3(0, 0, 1));
                    action_list.Enqueue(act);
                    act = new action(ROTATE, center, 90);
                    action_list.Enqueue(act);
                    act = new action(TRANSLATE, new Vector3(0, -1, 0));
                    action_list.Enqueue(act);
                    face_toward = RIGHT;
                    head_toward = Z_FORWARD;
                }
            }
        }else if(head_toward == X_FORWARD){
            if(face_toward == FRONT){
                // To go back over the top: with up +X, ahead for FRONT is +Y and below is -X.
                // Example: hero at (1,0,0) rises to (1,1,0), turns, then steps to (0,1,0), onto
                // the top of the box (0,0,0).
                Vector3 edge = this.transform.position + new Vector3(-1, 1, 0);
                Transform t = FindTransformWithPos(edge);
                if(t == null){
                    action act = new action(TRANSLATE, new Vector3(0, 1, 0));
                    action_list.Enqueue(act);
                    Vector3 center = new Vector3(0, 0, 1);
                    act = new action(ROTATE, center, 90);
                    action_list.Enqueue(act);
                    act = new action(TRANSLATE, new Vector3(-1, 0, 0));
                    action_list.Enqueue(act);
                    face_toward = FRONT;
                    head_toward = Y_FORWARD;
                    // Turning gravity on here is harmless, because the body stays kinematic until
                    // all three actions have run.
                    this.body.useGravity = true;
                }
            }else if(face_toward == BACK){
                Vector3 edge = this.transform.position + new Vector3(0, -1, 0);
                Transform t = FindTransformWithPos(edge);
                if(t != null && !t.tag.Equals("UnWalkableBox")){
                    Vector3 center = new Vector3(0, 0, 1);
                    action act = new action(ROTATE, center, 90);
                    action_list.Enqueue(act);
                    face_toward = BACK;
                    head_toward = Y_FORWARD;
                    this.body.useGravity = true;
                }
            }else if(face_toward == LEFT){
                Vector3 edge = this.transform.position + new Vector3(0, 0, -1);
                Transform t = FindTransformWithPos(edge);
                if(t != null && !t.tag.Equals("UnWalkableBox")){
                    this.body.useGravity = false;
                    Vector3 center = new Vector3(0, 1, 0);
                    action act = new action(ROTATE, center, -90);
                    action_list.Enqueue(act);
                    // A turn about Y changes which facing code matches the direction of travel, so
                    // face_toward is rewritten together with head_toward.
                    face_toward = BACK;
                    head_toward = Z_FORWARD;
                }
            }else if(face_toward == RIGHT){
                Vector3 edge = this.transform.position + new Vector3(-1, 0, 1);
                Transform t = FindTransformWithPos(edge);
                if(t == null){
                    this.body.useGravity = false;
                    Vector3 center = new Vector3(0, 1, 0);
                    action act = new action(TRANSLATE, new Vector3(0, 0, 1));
                    action_list.Enqueue(act);
                    act = new action(ROTATE, center, -90);
                    action_list.Enqueue(act);
                    act = new action(TRANSLATE, new Vector3(-1, 0, 0));
                    action_list.Enqueue(act);
                    face_toward = FRONT;
                    head_toward = Z_FORWARD;
                }
            }
        }else if(head_toward == Z_FORWARD){
            if(face_toward == FRONT){
                Vector3 edge = this.transform.position + new Vector3(-1, 0, 0);
                Transform t = FindTransformWithPos(edge);
                if(t != null && !t.tag.Equals("UnWalkableBox")){
                    this.body.useGravity = false;
                    Vector3 center = new Vector3(0, 1, 0);
                    action act = new action(ROTATE, center, 90);
                    action_list.Enqueue(act);
                    face_toward = RIGHT;
                    head_toward = X_FORWARD;
                }
            }else if(face_toward == BACK){
                Vector3 edge = this.transform.position + new Vector3(1, 0, -1);
                Transform t = FindTransformWithPos(edge);
                if(t == null){
                    this.body.useGravity = false;
                    Vector3 center = new Vector3(0, 1, 0);
                    action act = new action(TRANSLATE, new Vector3(1, 0, 0));
                    action_list.Enqueue(act);
                    act = new action(ROTATE, center, 90);
                    action_list.Enqueue(act);
                    act = new action(TRANSLATE, new Vector3(0, 0, -1));
                    action_list.Enqueue(act);
                    face_toward = LEFT;
                    head_toward = X_FORWARD;
                }
            }else if(face_toward == LEFT){
                Vector3 edge = this.transform.position + new Vector3(0, 1, -1);
                Transform t = FindTransformWithPos(edge);
                if(t == null){
                    Vector3 center = new Vector3(1, 0, 0);
                    action act = new action(TRANSLATE, new Vector3(0, 1, 0));
                    action_list.Enqueue(act);
                    act = new action(ROTATE, center, -90);
                    action_list.Enqueue(act);
                    act = new action(TRANSLATE, new Vector3(0, 0, -1));
                    action_list.Enqueue(act);
                    face_toward = LEFT;
                    head_toward = Y_FORWARD;
                    this.body.useGravity = true;
                }
            }else if(face_toward == RIGHT){
                Vector3 edge = this.transform.position + new Vector3(0, -1, 0);
                Transform t = FindTransformWithPos(edge);
                if(t != null && !t.tag.Equals("UnWalkableBox")){
                    Vector3 center = new Vector3(1, 0, 0);
                    action act = new action(ROTATE, center, -90);
                    action_list.Enqueue(act);
                    face_toward = RIGHT;
                    head_toward = Y_FORWARD;
                    this.body.useGravity = true;
                }
            }
        }
    }

    /// <summary>
    /// Turns the hero about its current up axis by -90 degrees per facing step. From RIGHT (4) to
    /// FRONT (1) this gives -90*(1-4) = 270 degrees, from FRONT to LEFT -90, and to the current
    /// facing 0.
    /// </summary>
    void TurnFace(int Target){
        Vector3 axis;
        axis = new Vector3();
        if(head_toward == Y_FORWARD)
            axis = new Vector3(0, 1, 0);
        else if(head_toward == X_FORWARD)
            axis = new Vector3(1, 0, 0);
        else if(head_toward == Z_FORWARD)
            axis = new Vector3(0, 0, 1);
        this.transform.Rotate(axis, -90*(Target - face_toward), Space.World);
        face_toward = Target;
    }

    /// <summary>
    /// True only if the cell one unit below NextPos along the current up axis holds a box not
    /// tagged UnWalkableBox, and NextPos itself holds no box. Example: with head Y_FORWARD at
    /// (3,1,0), pressing W needs ground at (2,0,0) and an empty (2,1,0).
    /// </summary>
    bool IsWalkable(Vector3 NextPos){
        bool have_ground = false;
        bool no_block = false;
        if(head_toward == Y_FORWARD){
            Transform t = FindTransformWithPos(NextPos - new Vector3(0, 1, 0));//检查前方是否有地面存在
            if(t!=null && !t.tag.Equals("UnWalkableBox"))
                have_ground = true;
            t = FindTransformWithPos(NextPos);//检查前方是否有方块阻挡
            if(t == null)
                no_block = true;
        }else if(head_toward == Z_FORWARD){
            Transform t = FindTransformWithPos(NextPos - new Vector3(0, 0, 1));//检查前方是否有地面存在
            if(t!=null && !t.tag.Equals("UnWalkableBox"))
                have_ground = true;
            t = FindTransformWithPos(NextPos);//检查前方是否有方块阻挡
            if(t == null)
                no_block = true;
        }else if(head_toward == X_FORWARD){
            Transform t = FindTransformWithPos(NextPos - new Vector3(1, 0, 0));//检查前方是否有地面存在
            if(t != null && !t.tag.Equals("UnWalkableBox"))
                have_ground = true;
            t = FindTransformWithPos(NextPos);//检查前方是否有方块阻挡
            if(t == null)
                no_block = true;
        }
        return no_block && have_ground;
    }

    /// <summary>
    /// Tags the group object and every child; GetComponentsInChildren includes the parent itself.
    /// The tag checks in IsWalkable and TrySkip can then refuse each of these boxes as ground.
    /// </summary>
    void AddTags(){
        GameObject unwalkableBox = GameObject.FindWithTag("UnWalkableBox");
        Transform[] unwalkableBoxChild = unwalkableBox.GetComponentsInChildren<Transform>();
        foreach(Transform T in unwalkableBoxChild)
            T.tag = "UnWalkableBox";
    }

    /// <summary>
    /// Gathers the transforms of one object per tag, plus their children, in two passes. The first
    /// pass sums the sizes and the second copies each group at offset count; groups of 4 and 3
    /// transforms fill slots 0-3, then 4-6. Parents are included too, so a parent sitting on a grid
    /// point counts as an occupied cell.
    /// </summary>
    void GetAllBoxs(){
        string[] tags = {"UnWalkableBox", "Box", "Box1", "Box2", "Box3", "Box4"};

        int count = 0;
        int sum = 0;
        // The bound 6 matches the length of tags, so adding a tag means changing both loops.
        for(int i = 0;i<6;i++){
            GameObject temp = GameObject.FindWithTag(tags[i]);
            Transform[] temp_children = temp.GetComponentsInChildren<Transform>();
            sum+=temp_children.Length;
        }

        all_boxs = new Transform[sum];

        for(int i = 0; i<6; i++){
            GameObject temp = GameObject.FindWithTag(tags[i]);
            Transform[] temp_children = temp.GetComponentsInChildren<Transform>();
            for(int j = 0;j<temp_children.Length;j++){
                all_boxs[j+count] = temp_children[j];
            }
            count += temp_children.Length;
        }

    }

    /// <summary>
    /// A linear scan that returns the first box within 0.1 of pos, or null if there is none. The
    /// tolerance absorbs the small float drift left by the 20 partial steps of each action.
    /// </summary>
    Transform FindTransformWithPos(Vector3 pos){
        for(int i = 0;i<all_boxs.Length;i++){
            if(Vector3.Distance(pos, all_boxs[i].position)<0.1)
                return all_boxs[i];
        }
        return null;
    }

    /// <summary>
    /// Acts only when hero_state differs from the last played state, so the model is looked up and
    /// the clip restarted only on a change. LastAnimotion starts at -1 to force the first play.
    /// </summary>
    void JudgeAnimotion(){
        if(Global.hero_state != LastAnimotion){
            Animation anim = GameObject.FindGameObjectWithTag("HeroModel").GetComponent<Animation>();
            // Idle states play at half speed and walking at 1.5 times; any other state keeps the
            // speed set most recently.
            if(Global.hero_state == Global.IDLE || Global.hero_state == Global.IDLE2){
                foreach(AnimationState animState in anim)
                    animState.speed = 0.5f;
            }else if(Global.hero_state == Global.Walking){
                foreach(AnimationState animState in anim)
                    animState.speed = 1.5f;
            }
            anim.Play(Global.MyAnimotions[Global.hero_state]);
            LastAnimotion = Global.hero_state;
        }
    }


}
