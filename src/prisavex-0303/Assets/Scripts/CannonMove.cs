/*
 * Runs a cannon piece that captures by jumping over exactly one other piece onto a soldier, in the
 * manner of a chess cannon. Start collects every block and piece transform into the shared
 * G3PushGlobal.all_boxs array. While the action queue is empty, Update scans the four horizontal
 * directions with TestShut. The first successful scan queues a lift, a glide and a drop, and
 * Update then plays them one frame at a time. The captured piece is hidden when the glide
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonMove : MonoBehaviour
{
    /// <summary>
    /// Number of frames each queued action takes: a 1.5 unit lift moves 0.15 per frame for 10
    /// frames.
    /// </summary>
    private const int FREQUENCY = 10;
    private const int TRANSLATE = 0;
    private const int ROTATE = 1;

    private Transform middle;
    private Transform enemy; // 记录目标敌军

    /// <summary>
    /// Only the front action runs, so actions play strictly in order, and no new scan happens until
    /// all three have finished.
    /// </summary>
    private Queue<action> action_list = new Queue<action>();

    private void Start()
    {
        middle = null;
        enemy = null;
        GetAllBoxs();
    }

    private void Update()
    {
        if(action_list.Count != 0)
        {
            action_list.Peek().execute(transform);
            if (action_list.Peek().undo_times == 0)
            {
                action_list.Dequeue();
                // The count drops to 1 only after the glide is dequeued (after the lift it is 2),
                // so the target vanishes once the cannon is above it and before it descends.
                if(action_list.Count == 1 && enemy != null)
                {
                    enemy.gameObject.SetActive(false);
                }
            }
        } else
        {
            // Directions are tried in the order +z, -z, +x, -x; returning on the first hit keeps
            // enemy set for the queued sequence, since each TestShut call clears it.
            bool shutted = TestShut(new Vector3(0, 0, 1));
            if (shutted) { return; }

            shutted = TestShut(new Vector3(0, 0, -1));
            if (shutted) { return; }

            shutted = TestShut(new Vector3(1, 0, 0));
            if (shutted) { return; }

            shutted = TestShut(new Vector3(-1, 0, 0));
            if (shutted) { return; }
        }
    }

    /// <summary>
    /// Walks up to five unit cells from the cannon. The first piece found becomes the screen and
    /// the next piece must be tagged Soldiers. Any other piece stops the scan, as does a piece
    /// beyond the target; cells with no matching piece are skipped.
    /// </summary>
    private bool TestShut(Vector3 dir)
    {
        middle = null;
        enemy = null;
        for (int i = 1; i < 6; i++)
        {
            Vector3 Target = transform.position + i * dir;
            Transform tfm = FindTransformWithPos(Target);
            if (tfm != null)
            {
                if (tfm.tag.Equals("Cannon") 
                    || tfm.tag.Equals("Soldiers") || tfm.tag.Equals("EnemyElephant") || tfm.tag.Equals("EnemyHorse") || tfm.tag.Equals("Enemy"))
                {
                    if (middle == null)
                    {
                        middle = tfm;
                    }
                    else if (enemy == null && tfm.tag.Equals("Soldiers"))
                    {
                        enemy = tfm;
                    }
                    else
                    {
                        // Stops on a second piece that is not Soldiers, or on a third piece after
                        // the target has been found.
                        break;
                    }
                }
            }
        }

        if (middle != null && enemy != null)
        {
            action take_off = new action(TRANSLATE, new Vector3(0, 1.5f, 0));
            action_list.Enqueue(take_off);

            // The offset is taken before the lift runs. With the cannon at (0,0,0) and the target
            // at (0,0,3), it glides (0,0,3) at height 1.5, then drops back to y 0.
            action attack = new action(TRANSLATE, enemy.position - transform.position);
            action_list.Enqueue(attack);

            action take_down = new action(TRANSLATE, new Vector3(0, -1.5f, 0));
            action_list.Enqueue(take_down);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts the transforms under each tagged parent in a first pass, sizes the array, then copies
    /// them in a second pass with running offset index. GetComponentsInChildren includes the parent
    /// itself. Each tag must be on an object in the scene, or FindWithTag returns null and the next
    /// call throws.
    /// </summary>
    private void GetAllBoxs()
    {
        string[] Tags = new string[] { "UnWalkableBox", "Box", "Box1", "Box2", "PushBoxs" };
        int index = 0, Number = 0;

        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject parents = GameObject.FindWithTag(Tags[i]);
            Transform[] childrens = parents.GetComponentsInChildren<Transform>();
            Number += childrens.Length;
        }
        G3PushGlobal.all_boxs = new Transform[Number];
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject parents = GameObject.FindWithTag(Tags[i]);
            Transform[] childrens = parents.GetComponentsInChildren<Transform>();
            for (int j = 0; j < childrens.Length; j++)
            {
                G3PushGlobal.all_boxs[j + index] = childrens[j];
            }
            index += childrens.Length;
        }
    }

    /// <summary>
    /// Linear search for the first transform within 0.1 of pos. Inactive objects (such as captured
    /// pieces) and Box2 blocks are skipped as if the cell were empty.
    /// </summary>
    private Transform FindTransformWithPos(Vector3 pos)
    {
        for (int i = 0; i < G3PushGlobal.all_boxs.Length; i++)
        {
            if (Vector3.Distance(pos, G3PushGlobal.all_boxs[i].position) < 0.1)
            {
                if (!G3PushGlobal.all_boxs[i].gameObject.activeSelf)
                {
                    continue;
                }

                if (G3PushGlobal.all_boxs[i].tag.Equals("Box2"))
                {
                    continue;
                }
                return G3PushGlobal.all_boxs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// One scripted motion split over FREQUENCY frames. undo_times counts the frames still left.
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
        /// Decrements first, so the owner sees zero right after the last slice. A translate moves
        /// by a 1/FREQUENCY share of the offset in world space. A rotate turns by 1/FREQUENCY of
        /// the angle about step_or_center, used as a world-space axis through the object's own
        /// pivot.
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
