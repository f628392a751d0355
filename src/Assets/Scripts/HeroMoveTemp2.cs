/*
 * Drives a grid-stepping hero that walks across the faces of box blocks, climbing onto walls and
 * wrapping over edges by changing which world axis counts as up. Update reads W/A/S/D, turns the
 * model with TurnFace and picks a one-unit world step from head_toward. When IsWalkable finds both
 * a floor and a free cell, it queues a translation; otherwise TrySkip may queue a rotation or an
 * edge-wrapping sequence. Queued actions play one at a time, each spread over FREQUENCY frames,
 * with the Rigidbody kinematic and input blocked until the queue drains. Cell lookups go through
 * all_boxs, filled once by GetAllBoxs, and JudgeAnimotion maps the shared Global.hero_state onto
 * animation clips.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HeroMoveTemp2 : MonoBehaviour {
	
	/// <summary>
	/// Which world axis is currently the hero's up; head_toward selects the step table, the floor
	/// probe and the turn axis everywhere below.
	/// </summary>
	const int Y_FORWARD = 0; 
	const int Z_FORWARD = 1; 
	const int X_FORWARD = 2;

	/// <summary>
	/// Facing within the current surface. TurnFace relies on these being consecutive, since it
	/// turns -90 degrees per unit of difference.
	/// </summary>
	const int FRONT = 1;
	const int LEFT = 2;
	const int BACK = 3;
	const int RIGHT = 4;
	
	/// <summary>
	/// Kinds of queued action, read by action.execute.
	/// </summary>
	const int TRANSLATE = 0;
	const int ROTATE = 1;

	const float step_size = 1.0f; 

	/// <summary>
	/// Frames one queued action is spread over: a 1-unit step moves 0.05 units per frame and a
	/// 90-degree turn 4.5 degrees per frame.
	/// </summary>
	const int FREQUENCY = 20;
	/// <summary>
	/// Frames of input lockout after a plain walk, counted only once the action queue is empty.
	/// </summary>
	const int StopFrequency = 5;
	
	/// <summary>
	/// Start resets face_toward to FRONT, so RIGHT here never takes effect.
	/// </summary>
	int head_toward = Y_FORWARD;
	int face_toward = RIGHT;

	/// <summary>
	/// notReceiveCmd counts down that lockout; pushtime counts down the pause started by
	/// JudgeAnimotion, during which Update does nothing else.
	/// </summary>
	int notReceiveCmd;
	int pushtime;
	
	/// <summary>
	/// Every transform found under the six box tags; FindTransformWithPos searches it to learn what
	/// occupies a cell.
	/// </summary>
	Transform[] all_boxs;
	Rigidbody body;
	/// <summary>
	/// One queued movement: a world-space translation by step_or_center, or a rotation of angle
	/// degrees about the world axis step_or_center, delivered in FREQUENCY equal slices. undo_times
	/// counts the remaining slices, and Update dequeues the action at zero.
	/// </summary>
	public class action
	{
		private int type;
		private Vector3 step_or_center;
		private float angle;
		public int undo_times;
		
		public action(int type, Vector3 offset)
		{
			this.type = type;
			step_or_center = offset;
			undo_times = FREQUENCY;
			angle = 0;
		}
		
		/// <summary>
		/// The centre argument is used as the rotation axis; Transform.Rotate turns about that axis
		/// through the hero's own position, so a rotation alone does not move the hero's position.
		/// </summary>
		public action(int type, Vector3 center, float angle)
		{
			this.type = type;
			step_or_center = center;
			undo_times = FREQUENCY;
			this.angle = angle;
		}
		
		/// <summary>
		/// Exactly FREQUENCY calls complete the action; for example offset (-1,0,0) moves
		/// (-0.05,0,0) per call.
		/// </summary>
		public void execute (Transform hero)
		{
			undo_times--;

			if (type == TRANSLATE){
				hero.Translate(step_or_center/FREQUENCY, Space.World);
			}
			else
			{
				hero.Rotate(step_or_center, angle/FREQUENCY, Space.World);
			}
		}
	}
	
	/// <summary>
	/// FIFO of pending actions. Only the head runs, so a three-part edge wrap plays as translate,
	/// then rotate, then translate, 60 frames in total.
	/// </summary>
	Queue<action> action_list = new Queue<action>();
	
	// Use this for initialization
	void Start () {
		head_toward = Y_FORWARD; 
		face_toward = FRONT;
		
		GetAllBoxs();
		
		body = GetComponent<Rigidbody>();
		if (body == null)
		{
			print (555);
		}
		
		// Scene-wide gravity along -Y; the hero's own gravity is switched off while head_toward is
		// not Y_FORWARD.
		Physics.gravity = new Vector3(0, -50f, 0);
		
		notReceiveCmd = 0;

		// With LastAnimotion at -1, the first JudgeAnimotion call always sees a change and starts
		// a clip.
		Global.hero_state = Global.IDLE;
		LastAnimotion = -1;
	}

	// Update is called once per frame
	void Update () {
		// Runs before hero_state is rewritten below, so it reacts to the state left by the
		// previous frame.
		JudgeAnimotion();

		// During a push pause the queue and input are frozen, and hero_state is left untouched so
		// the push clip is not restarted.
		if (pushtime > 0) {
			pushtime--;
			return;
		}

		Global.hero_state = Global.IDLE2;
		
		if (action_list.Count != 0)
		{
			// Kinematic while an action plays, so physics does not pull the hero off the path the
			// transform moves follow.
			body.isKinematic = true;
			
			action_list.Peek().execute(transform);
			
			// Checked after execute, so an action is removed on the frame of its last slice and
			// the next one starts on the following frame.
			if (action_list.Peek().undo_times == 0){
				action_list.Dequeue();
			}

			Global.hero_state = Global.Walking;
			return;
		}
		
		Global.hero_state = Global.IDLE2;

		// Queue drained: physics takes over again, and gravity acts if useGravity is on.
		body.isKinematic = false;
		
		// The lockout only counts down after the queue empties, so a walk takes 20 frames of
		// motion plus 5 idle frames before another key is read.
		if (notReceiveCmd > 0)
		{
			notReceiveCmd--;
			return;
		}

		// Each key turns the hero first, even if the move then fails. W steps -X with head Y or Z
		// and +Y with head X; S is the exact opposite.
		if (Input.GetKeyDown(KeyCode.W))
		{
			TurnFace(FRONT);
			Vector3 step = new Vector3(0, 0, 0);

			if (head_toward == Y_FORWARD)
			{
				step = new Vector3(-1f , 0, 0);
			}
			else
				if (head_toward == X_FORWARD)
				{
					step = new Vector3(0, 1f , 0);
				}
				else
					if (head_toward == Z_FORWARD)
					{
						step = new Vector3(-1f , 0, 0);
					}

			// If there is no floor or the target cell is occupied, TrySkip gets a chance to queue
			// a surface change instead.
			if (IsWalkable(transform.position+step))
			{
				action new_action = new action(TRANSLATE, step);
				action_list.Enqueue(new_action);
				notReceiveCmd = StopFrequency;
			}
			else
			{
				TrySkip();
			}
		}
		
		if ( Input.GetKeyDown(KeyCode.S) )
		{
			TurnFace(BACK);

			Vector3 step = new Vector3(0, 0, 0);
			
			if (head_toward == Y_FORWARD)
			{
				step = new Vector3(1, 0, 0);
			}
			else
				if (head_toward == X_FORWARD)
				{
					step = new Vector3(0, -1, 0);
				}
				else
					if (head_toward == Z_FORWARD)
					{
						step = new Vector3(1, 0, 0);
					}

			if (IsWalkable(transform.position+step)){
				action new_action = new action(TRANSLATE, step);
				action_list.Enqueue(new_action);
				notReceiveCmd = StopFrequency;
			}
			else
			{
				TrySkip();
			}
		}
		
		// A and D step -Z and +Z with head Y or X, and +Y and -Y with head Z.
		if ( Input.GetKeyDown(KeyCode.A) )
		{
			TurnFace(LEFT);
			
			Vector3 step = new Vector3(0, 0, 0);
			
			if (head_toward == Y_FORWARD)
			{
				step = new Vector3(0, 0, -1);
			}
			else
				if (head_toward == X_FORWARD)
				{
					step = new Vector3(0, 0, -1);
				}
				else
					if (head_toward == Z_FORWARD)
					{
						step = new Vector3(0, 1, 0);
					}

			if (IsWalkable(transform.position+step))
			{
				action new_action = new action(TRANSLATE, step);
				action_list.Enqueue(new_action);
				notReceiveCmd = StopFrequency;
			}
			else
			{
				TrySkip();
			}
		}
		
		if ( Input.GetKeyDown(KeyCode.D) )
		{
			TurnFace(RIGHT);
			
			Vector3 step = new Vector3(0, 0, 0);
			
			if (head_toward == Y_FORWARD)
			{
				step = new Vector3(0, 0, 1);
			}
			else
				if (head_toward == X_FORWARD)
				{
					step = new Vector3(0, 0, 1);
				}
				else
					if (head_toward == Z_FORWARD)
					{
						step = new Vector3(0, -1, 0);
					}
			
			if (IsWalkable(transform.position+step)){
				action new_action = new action(TRANSLATE, step);
				action_list.Enqueue(new_action);
				notReceiveCmd = StopFrequency;
			}
			else
			{
				TrySkip();
			}
		}
	}
	
	/// <summary>
	/// Called when the step in the facing direction fails. For each head and face pair it probes
	/// one cell. If the cell straight ahead holds a box not tagged UnWalkableBox or PushBox, one
	/// 90-degree rotation stands the hero on that box's face. If the cell one step ahead and one
	/// below is empty, it queues step, rotate, step to wrap over the edge. Otherwise nothing is
	/// queued.
	/// </summary>
	void TrySkip()
	{
		Transform next_block;
		
		if (head_toward == Y_FORWARD)
		{
			if (face_toward == FRONT)
			{
				Vector3 test_pos = transform.position + new Vector3(-1f , 0f , 0);
				next_block = FindTransformWithPos(test_pos);

				// Example: with head Y and face FRONT at (0,1,0), a Box at (-1,1,0) queues -90
				// degrees about Z and sets head X. The next W then steps +Y up that box's face, if
				// (-1,2,0) also holds a box.
				if (next_block != null && (!next_block.tag.Equals("UnWalkableBox")) && (!next_block.tag.Equals("PushBox")))
				{
					// useGravity goes off in every branch that leaves Y_FORWARD and back on in
					// every branch that restores it.
					body.useGravity = false;

					Vector3 r_step = new Vector3(0 , 0 , 1f);
					action new_action = new action(ROTATE, r_step, -90.0f);
					action_list.Enqueue(new_action);
					
					// Head and face change immediately, before the queued motion plays, which is
					// why input must stay blocked until the queue drains.
					face_toward = FRONT;
					head_toward = X_FORWARD;
				}
			}
			else
				if (face_toward == BACK)
				{
					Vector3 test_pos = transform.position + new Vector3(1f , -1f , 0);
					next_block = FindTransformWithPos(test_pos);

					if (next_block == null)
					{
						body.useGravity = false;
						
						action new_action = new action(TRANSLATE, new Vector3(1f , 0 , 0));
						action_list.Enqueue(new_action);
						
						// down_block == null
						Vector3 r_step = new Vector3(0 , 0 , 1f);
						new_action = new action(ROTATE, r_step, -90.0f);
						action_list.Enqueue(new_action);
						
						new_action = new action(TRANSLATE, new Vector3(0 , -1 , 0));
						action_list.Enqueue(new_action);
						
						face_toward = BACK;
						head_toward = X_FORWARD;
					}
				}
				else
					if (face_toward == LEFT)
					{
						Vector3 test_pos = transform.position + new Vector3(0f , 0f , -1f);
						next_block = FindTransformWithPos(test_pos);

						if (next_block != null && (!next_block.tag.Equals("UnWalkableBox")) && (!next_block.tag.Equals("PushBox")))
						{
							body.useGravity = false;
							
							Vector3 r_step = new Vector3(1 , 0 , 0);
							action new_action = new action(ROTATE, r_step, 90.0f);
							action_list.Enqueue(new_action);
							
							face_toward = LEFT;
							head_toward = Z_FORWARD;
						}
					}
					else
						if (face_toward == RIGHT)
						{

							Vector3 test_pos = transform.position + new Vector3(0, -1f , 1f);
							next_block = FindTransformWithPos(test_pos);

							if (next_block == null)
							{
								body.useGravity = false;

								Vector3 r_step = new Vector3(1 , 0 , 0);
								
								// There's no block in the next forward box.
								action new_action = new action(TRANSLATE, new Vector3(0 , 0 , 1));
								action_list.Enqueue(new_action);
								
								// Obtuse-angle forwarding
								new_action = new action(ROTATE, r_step , 90.0f);
								action_list.Enqueue(new_action);
								
								// take the first step 
								new_action = new action(TRANSLATE, new Vector3(0 , -1 , 0));
								action_list.Enqueue(new_action);
								
								face_toward = RIGHT;
								head_toward = Z_FORWARD;
							}
						}
		}
		else
			if (head_toward == X_FORWARD)
			{
				if (face_toward == FRONT)
				{
					Vector3 test_pos = transform.position + new Vector3(-1f , 1f , 0);
					next_block = FindTransformWithPos(test_pos);

					if (next_block == null)
					{
						action new_action = new action(TRANSLATE, new Vector3(0 , 1 , 0));
						action_list.Enqueue(new_action);
						
						// up_block == null
						Vector3 r_step = new Vector3(0 , 0 , 1f);
						new_action = new action(ROTATE, r_step, 90.0f);
						action_list.Enqueue(new_action);
						
						new_action = new action(TRANSLATE, new Vector3(-1 , 0 , 0));
						action_list.Enqueue(new_action);
						
						face_toward = FRONT;
						head_toward = Y_FORWARD;

						// Set now, but the body stays kinematic until the queue drains, so gravity
						// only acts after the last slice.
						body.useGravity = true;
					}
					
				}
				else
					if (face_toward == BACK)
					{
						Vector3 test_pos = transform.position + new Vector3(0f , -1f , 0);
						next_block = FindTransformWithPos(test_pos);

						if (next_block != null && (!next_block.tag.Equals("UnWalkableBox")) && (!next_block.tag.Equals("PushBox")))
						{
							Vector3 r_step = new Vector3(0 , 0 , 1f);
							action new_action = new action(ROTATE, r_step, 90.0f);
							action_list.Enqueue(new_action);
							
							// down_block != null
							face_toward = BACK;
							head_toward = Y_FORWARD;

							body.useGravity = true;
						}
					}
					else
						if (face_toward == LEFT)
						{
							Vector3 test_pos = transform.position + new Vector3(0f , 0f , -1f);
							next_block = FindTransformWithPos(test_pos);
							if (next_block != null && (!next_block.tag.Equals("UnWalkableBox")) && (!next_block.tag.Equals("PushBox")))
							{
								body.useGravity = false;

								Vector3 r_step = new Vector3(0 , 1 , 0);
								action new_action = new action(ROTATE, r_step, -90.0f);
								action_list.Enqueue(new_action);
								
								// Face is remapped along with head: LEFT on the X surface becomes
								// BACK on the Z surface.
								face_toward = BACK;
								head_toward = Z_FORWARD;
							}
						}
						else
							if (face_toward == RIGHT)
							{
								Vector3 test_pos = transform.position + new Vector3(-1f , 0f , 1f);
								next_block = FindTransformWithPos(test_pos);
								if (next_block == null)
								{
									body.useGravity = false;
									Vector3 r_step = new Vector3(0 , 1 , 0);

									action new_action = new action(TRANSLATE, new Vector3(0 , 0 , 1));
									action_list.Enqueue(new_action);
									
									// obtuse-angle forwarding
									new_action = new action(ROTATE, r_step , -90.0f);
									action_list.Enqueue(new_action);
									
									// take the first step
									new_action = new action(TRANSLATE, new Vector3(-1 , 0 , 0));
									action_list.Enqueue(new_action);
									
									face_toward = FRONT;
									head_toward = Z_FORWARD;
								}
							}
			}
		else
			if (head_toward == Z_FORWARD)
			{
				if (face_toward == FRONT)
				{
					Vector3 test_pos = transform.position + new Vector3(-1f , 0f , 0f);
					next_block = FindTransformWithPos(test_pos);	
					if (next_block != null && (!next_block.tag.Equals("UnWalkableBox")) && (!next_block.tag.Equals("PushBox")))
					{
						body.useGravity = false;
						Vector3 r_step = new Vector3(0 , 1 , 0);
						action new_action = new action(ROTATE, r_step, 90.0f);
						action_list.Enqueue(new_action);	
						
						// Here FRONT on the Z surface becomes RIGHT on the X surface.
						face_toward = RIGHT;
						head_toward = X_FORWARD;
					}
					
				}
				else
					if (face_toward == BACK)
					{
						Vector3 test_pos = transform.position + new Vector3(1f , 0f , -1f);
						next_block = FindTransformWithPos(test_pos);	

						if (next_block == null) 
						{
							body.useGravity = false;
							Vector3 r_step = new Vector3(0 , 1 , 0);

							action new_action = new action(TRANSLATE, new Vector3(1, 0 , 0));
							action_list.Enqueue(new_action);
							
							// obtuse-angle forwarding
							new_action = new action(ROTATE, r_step, 90.0f);
							action_list.Enqueue(new_action);
							
							// take the first step
							new_action = new action(TRANSLATE, new Vector3(0 , 0 , -1));
							action_list.Enqueue(new_action);
							
							face_toward = LEFT;
							head_toward = X_FORWARD;
						}
					}
					else
						// head_toward == Z_FORWARD
						if (face_toward == LEFT)
						{
							Vector3 test_pos = transform.position + new Vector3(0, 1 , -1f);
							next_block = FindTransformWithPos(test_pos);
							
							if (next_block == null)
							{
								// restore the head_toward， up_block == null
								Vector3 r_step = new Vector3(1, 0, 0);
								action new_action = new action(TRANSLATE, new Vector3(0 , 1 , 0));
								action_list.Enqueue(new_action);
								
								new_action = new action(ROTATE, r_step, -90.0f);
								action_list.Enqueue(new_action);
								
								// take the first step
								new_action = new action(TRANSLATE, new Vector3(0 , 0 , -1));
								action_list.Enqueue(new_action);
								
								face_toward = LEFT;
								head_toward = Y_FORWARD;

								body.useGravity = true;
							}
						}
						else
							if (face_toward == RIGHT)
							{
								Vector3 test_pos = transform.position + new Vector3(0 , -1f , 0);
								next_block = FindTransformWithPos(test_pos);
								if (next_block != null && (!next_block.tag.Equals("UnWalkableBox")) && (!next_block.tag.Equals("PushBox")))
								{
									Vector3 r_step = new Vector3(1 , 0 , 0);
									action new_action = new action(ROTATE, r_step, -90.0f);
									action_list.Enqueue(new_action);

									// down_block != null, restore the head_toward
									face_toward = RIGHT;
									head_toward = Y_FORWARD;
									body.useGravity = true;
								}
							}
		}
	}
	
	/// <summary>
	/// Turns the model immediately, without queueing, about the current up axis. For example FRONT
	/// (1) to RIGHT (4) gives -270 degrees, the same pose as +90; LEFT (2) to BACK (3) gives -90;
	/// an unchanged face gives 0.
	/// </summary>
	void TurnFace(int Target)
	{
		Vector3 v;
		v = new Vector3();
		if (head_toward == Y_FORWARD){
			v = new Vector3(0, 1, 0);
		}
		else
			if (head_toward == X_FORWARD){
				v = new Vector3(1, 0, 0);
			}
			else
				if (head_toward == Z_FORWARD){
					v = new Vector3(0, 0, 1);
				}
		transform.Rotate(v, -90*(Target-face_toward), Space.World);
		face_toward = Target;
	}
	
	/// <summary>
	/// Both conditions must hold. The floor cell, one unit against the up axis from NextPos, must
	/// hold a box not tagged UnWalkableBox, and NextPos itself must be empty. Example: head Y,
	/// moving from (0,1,0) by (-1,0,0), probes (-1,0,0) for floor and (-1,1,0) for space. A PushBox
	/// counts as floor but blocks the target cell.
	/// </summary>
	bool IsWalkable(Vector3 NextPos)
	{
		bool floor = false;
		bool space = false;
		
		if (head_toward == Y_FORWARD)
		{
			Transform test_pos = FindTransformWithPos(NextPos - new Vector3(0, 1, 0));
			if (test_pos != null && !test_pos.tag.Equals("UnWalkableBox"))
			{
				floor = true;
			}
			
			test_pos = FindTransformWithPos(NextPos);
			if (test_pos == null)
			{
				space = true;
			}
		}
		else
			if (head_toward == Z_FORWARD)
			{
				Transform test_pos = FindTransformWithPos(NextPos - new Vector3(0, 0, 1));
				if (test_pos != null && (!test_pos.tag.Equals("UnWalkableBox")))
				{
					floor = true;
				}
				
				test_pos = FindTransformWithPos(NextPos);
				if (test_pos == null)
				{
					space = true;
				}
			}
			else
				if (head_toward == X_FORWARD)
				{
					Transform test_pos = FindTransformWithPos(NextPos - new Vector3(1, 0, 0));
					if (test_pos != null && (!test_pos.tag.Equals("UnWalkableBox")))
					{
						floor = true;
					}
					
					test_pos = FindTransformWithPos(NextPos);
					if (test_pos == null)
					{
						space = true;
					}
				}
		
		return space && floor;
	}
	
	/// <summary>
	/// Gives every transform under the first active object tagged UnWalkableBox the same tag;
	/// GetComponentsInChildren also returns the root's own Transform. FindWithTag returns null when
	/// no active object has the tag, so one must exist.
	/// </summary>
	void AddTags()
	{
		GameObject StaticObj=GameObject.FindWithTag("UnWalkableBox");
		Transform[] boxs = StaticObj.GetComponentsInChildren<Transform>();
		
		foreach (Transform box in boxs)
		{
			box.tag="UnWalkableBox";
		}
	}
	
	/// <summary>
	/// Two passes over the same six tags: the first counts transforms to size all_boxs, the second
	/// copies them, using length as the write offset. Each tag must be on an active object, and
	/// each root's own transform is included alongside its children.
	/// </summary>
	void GetAllBoxs()
	{
		string[] tags = {"Box", "Box1", "Box2", "Box3", "Box4", "Box5"};

		int length = 0;
		int num = 0;
		for (int i = 0; i < tags.Length; i++)
		{
			Debug.Log(i);
			GameObject StaticObj = GameObject.FindWithTag(tags[i]);
			Transform[] boxs = StaticObj.GetComponentsInChildren<Transform>();
			num += boxs.Length;
		}

		all_boxs = new Transform[num];

		for (int i = 0; i < tags.Length; i++)
		{
			GameObject StaticObj = GameObject.FindWithTag(tags[i]);
			Transform[] boxs = StaticObj.GetComponentsInChildren<Transform>();
			
			for (int j = 0; j < boxs.Length; j++) {
				all_boxs[j+length] = boxs[j];
			}
			length += boxs.Length;
		}
	}
	
	/// <summary>
	/// Linear scan that returns the first box within 0.2 units, tolerating float drift from the
	/// 20-slice moves, or null for an empty cell.
	/// </summary>
	Transform FindTransformWithPos(Vector3 pos){
		for (int i=0; i<all_boxs.Length; i++){			
			if (Vector3.Distance(pos, all_boxs[i].position) < 0.2){
				return all_boxs[i];
			}
		}
		return null;
	}
	
	int LastAnimotion = -1;
	void JudgeAnimotion()
	{
		// Acts only on a change of state, so a clip is not restarted every frame.
		if (Global.hero_state == LastAnimotion) return;
		
		Animation hero_ani = GameObject.FindGameObjectWithTag("HeroModel").GetComponent<Animation>();
		
		if (Global.hero_state == Global.IDLE || Global.hero_state == Global.IDLE2)
		{
			foreach (AnimationState state in hero_ani)
			{
				state.speed = 0.5f;
			}
		}
		else
			if (Global.hero_state == Global.Walking)
			{
				foreach (AnimationState state in hero_ani)
				{
					state.speed = 1.5f;
				}
			}
			else
				if (Global.hero_state == Global.Push)
				{
					// Starts the 10-frame pause that Update checks, beginning on the frame the
					// Push state is first seen.
					pushtime = 10;
					foreach (AnimationState state in hero_ani)
					{
						state.speed = 1.5f;
					}
				}
		
		
		// hero_state doubles as an index into Global.MyAnimotions to pick the clip to play.
		hero_ani.Play(Global.MyAnimotions[Global.hero_state]);
		
		LastAnimotion = Global.hero_state;
	}
}
