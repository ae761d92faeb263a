/*
 * Drives a simple idle motion for a scene object. Start gives it a random yaw. With actionType 0,
 * Update rotates and translates it every frame, and its direction flips every intervalTime
 * seconds. With actionType 1, it instead toggles animations through AnimationControl at that
 * interval. Update starts the Blink coroutine, which calls Return or AnimationSwitch on each tick
 * and sets startFlg so it is started only once.
 */
using System.Collections;
using UnityEngine;

public class AnimalAnimControl : MonoBehaviour
{
    public bool rotateFlg;
    public bool moveFlg;
    public float rotateSpeed = 1.0f;
    public float moveSpeed = 1.0f;
    public bool vertically = true;
    public float intervalTime = 2;

    public int actionType = 0;

    private bool startFlg = false;
    private bool iterativeFlg = false;

    void Start()
    {
        // Random yaw between 0 and 359 degrees, so copies of the same object don't all face one
        // way.
        gameObject.transform.Rotate(new Vector3(0, 359 * Random.value, 0));
    }

    void Update()
    {
        if (actionType == 0)
        {
            if (rotateFlg)
            {
                // vertically picks both the rotation axis (local Z versus X) and the move
                // direction (up versus left).
                if (vertically)
                    transform.Rotate(new Vector3(0, 0, rotateSpeed * Time.deltaTime));
                else
                    transform.Rotate(new Vector3(rotateSpeed * Time.deltaTime, 0, 0));
            }

            if (moveFlg)
            {
                if (vertically)
                    transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
                else
                    transform.Translate(Vector3.left * moveSpeed * Time.deltaTime);
            }

            // Blink sets startFlg before its first yield, which happens inside StartCoroutine, so
            // the coroutine starts only on the first frame.
            if (!startFlg)
                StartCoroutine(Blink());
        }
        else if (actionType == 1)
        {
            if (!startFlg)
                StartCoroutine(Blink(1));
        }
    }

    void Return()
    {
        // Negating both speeds reverses the motion, so the object swings back and forth: moveSpeed
        // 1 becomes -1 after intervalTime seconds, then 1 again after another interval.
        rotateSpeed = -rotateSpeed;
        moveSpeed = -moveSpeed;
    }

    void AnimationSwitch()
    {
        if (iterativeFlg)
        {
            if (gameObject.GetComponent<AnimalAnimControl>())
                gameObject.GetComponent<AnimationControl>().SetAnimationIdle();
        }
        else
        {
            if (Random.value > 0.5f)
            {
                if (gameObject.GetComponent<AnimalAnimControl>() && gameObject.GetComponent<TouchObjParam>())
                {
                    if (gameObject.GetComponent<TouchObjParam>().objectId == 6)
                        gameObject.GetComponent<AnimationControl>().SetAnimation("isStanding");
                    else if (gameObject.GetComponent<TouchObjParam>().objectId == 5)
                        gameObject.GetComponent<AnimationControl>().SetAnimation("isShaking");
                }
            }
        }

        // Toggles on every call, so calls alternate between setting idle and a 50% chance of a
        // named animation picked by objectId 6 or 5.
        iterativeFlg = iterativeFlg ? false : true;
    }

    IEnumerator Blink(int type = 0)
    {
        startFlg = true;

        // Runs until the coroutine is stopped or the object is destroyed, so the wait and the call
        // repeat at a fixed interval.
        while (true)
        {
            yield return new WaitForSeconds(intervalTime);

            if (type == 0)
                Return();
            else
                AnimationSwitch();
        }
    }
}
