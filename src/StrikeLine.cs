/*
 * Animates a line that strikes through the SpriteText on this object. StartStrike spawns a
 * LineRenderer from a prefab. Update grows its far end over the given time. A coroutine then
 * notifies every StrikeLineCompletedHandler with the strike's id and destroys the line object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StrikeLine : MonoBehaviour
{
    private Vector3 mStartPosition;
    private Vector3 mEndPosition;
    private bool mStarted = false;
    private float mTimer;
    private float mTotalTime;
    private LineRenderer mLineRenderer;
    private string mId = string.Empty;
    private SpriteText mSpriteText;
    /// <summary>
    /// Calls made while a strike is running are ignored. The line runs along the bottom edge of the
    /// text, from center minus half the width to center plus half. It is placed one unit lower in
    /// z. Both points start at the left end.
    /// </summary>
    public void StartStrike(string pId, float pTime)
    {
        if (!mStarted)
        {
            mStarted = true;
            mSpriteText = GetComponent<SpriteText>();

            mStartPosition = new Vector3(mSpriteText.transform.position.x - mSpriteText.TotalWidth * 0.5f, mSpriteText.transform.position.y - mSpriteText.BaseHeight*0.5f, mSpriteText.transform.position.z - 1.0f);
            mEndPosition = new Vector3(mSpriteText.transform.position.x + mSpriteText.TotalWidth * 0.5f, mSpriteText.transform.position.y - mSpriteText.BaseHeight * 0.5f, mSpriteText.transform.position.z - 1.0f);

            mTimer = 0.0f;
            mTotalTime = pTime;

            mId = pId;

            GameObject mNewLineRenderer = Instantiate(U.GetLineStrikeRendererPrefab()) as GameObject;

            mLineRenderer = mNewLineRenderer.GetComponent<LineRenderer>();
            mLineRenderer.SetVertexCount(2);

            mLineRenderer.SetPosition(0, mStartPosition);
            mLineRenderer.SetPosition(1, mStartPosition);
        }
    }

    void Update()
    {
        if (mStarted)
        {
            mTimer += Time.deltaTime;

            // Vector3.Lerp clamps its factor, so overshoot stops at the end point. A pTime of zero
            // makes the factor infinite, which finishes the strike on the first frame.
            float mKoef = mTimer / mTotalTime;
            Vector3 mCurrentPos = Vector3.Lerp(mStartPosition, mEndPosition, mKoef);

            mLineRenderer.SetPosition(1, mCurrentPos);

            if (mKoef >= 1.0f)
            {
                mStarted = false;
                StartCoroutine(destroyLineRenderer());
            }
        }
    }

    /// <summary>
    /// Handlers get the id after a 0.2-second wait, and the line is destroyed only afterwards.
    /// </summary>
    IEnumerator destroyLineRenderer()
    {
        yield return new WaitForSeconds(0.2f);
        var handlers = U.FindObjectsOfType<StrikeLineCompletedHandler>();
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i].OnStrikeLineCompleted(mId);
        }
        Destroy(mLineRenderer.gameObject);
    }
}
