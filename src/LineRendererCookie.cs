/*
 * Turns a touch drag across cookie letters into a picked word and draws a line through them. A
 * drag that starts on a "CookieLetter" object begins the selection. Each new cookie under the
 * finger is appended, and moving back onto the second-to-last cookie drops the last one.
 * pickedObjects and archivedVertices grow and shrink together, one entry per cookie. On every move
 * the line is redrawn from those vertices to the finger, and each change sends the letters to the
 * active scene's gameplay script. Drag end asks that script to check the answer and then clears
 * everything.
 */
using Assets.Scripts.Level_Scripts;
using DigitalRuby.FastLineRenderer;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LineRendererCookie : MonoBehaviour
{
    public static LineRendererCookie instance;
    public FastLineRenderer LineRenderer;

    /// <summary>
    /// Rebuilt on each drag event as the archived points plus the current finger point.
    /// </summary>
    private List<Vector3> vertices = new List<Vector3>();
    [HideInInspector] public List<Vector3> archivedVertices = new List<Vector3>();
    private Vector3 startVertex;
    private Vector3 middleVertex;
    /// <summary>
    /// Radius and join are set on each drag start and reused for every segment drawn.
    /// </summary>
    private FastLineRendererProperties flrProps = new FastLineRendererProperties();

    [HideInInspector] public bool isDragStarted;

    [HideInInspector] public List<GameObject> pickedObjects = new List<GameObject>();

 
    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Handlers are added again on every enable and removed on every disable, so they never
    /// double or outlive the object.
    /// </summary>
    public void OnEnable()
    {
        EnableDrag();
    }

    public void OnDisable()
    {
        DisableDrag();
    }

    public void EnableDrag()
    {
        EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        EasyTouch.On_Drag += EasyTouch_On_Drag;
        EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;
    }

    public void DisableDrag()
    {
        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_Drag -= EasyTouch_On_Drag;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;
    }

    private void EasyTouch_On_DragEnd(Gesture gesture)
    {
        // Scene names other than these two skip the check, but the state is still cleared below.
        if (SceneManager.GetActiveScene().name == "OnlineGameplay")
        {
            // The answer is checked before the picked lists are cleared.
            OnlineGameplayScripts.instance.CheckForCorrectAnswer();
        }
        else if (SceneManager.GetActiveScene().name == "CookieMode")
        {
            CookieGameplayScripts.instance.CheckForCorrectAnswer();
        }
        isDragStarted = false;
        archivedVertices.Clear();
        LineRenderer.Reset();
        pickedObjects.Clear();
    }

    private void EasyTouch_On_Drag(Gesture gesture)
    {
        if (isDragStarted)
        {
            LineRenderer.Reset();
            // The finger's world position, kept at the z of startVertex.
            middleVertex = new Vector3(Camera.main.ScreenToWorldPoint(gesture.position).x, Camera.main.ScreenToWorldPoint(gesture.position).y, startVertex.z);
            //first, check if the pickObjected is a cookie letter and if it is not equal to the last picked Cookie
            if (EasyTouch.GetCurrentPickedObject(gesture.fingerIndex, false) != null &&
                EasyTouch.GetCurrentPickedObject(gesture.fingerIndex, false).tag == "CookieLetter" &&
                !pickedObjects.Contains( EasyTouch.GetCurrentPickedObject(gesture.fingerIndex, false)))
            {
                var cookie = EasyTouch.GetCurrentPickedObject(gesture.fingerIndex, false);
                var position = new Vector3(cookie
                    .GetComponent<CircleCollider2D>().transform.position.x,
                    cookie.GetComponent<CircleCollider2D>().transform.position.y,
                    cookie.GetComponent<CircleCollider2D>().transform.position.z);
                archivedVertices.Add(position);
                // startVertex is only written in this class.
                startVertex = middleVertex;
                pickedObjects.Add(cookie);
                GameManager.instance.PlayCookieChooseCookieClip();
                UpdateCurrentWord();
                cookie.transform.DOScale(LetterContainer.instance.largeCookieScale, 0.2f);
            }
            //there may be a back movement
            if (pickedObjects.Count >= 2 &&
                EasyTouch.GetCurrentPickedObject(gesture.fingerIndex, false) == pickedObjects[pickedObjects.Count - 2])
            {
                archivedVertices.Remove(archivedVertices[archivedVertices.Count-1]);
                startVertex = archivedVertices[archivedVertices.Count-1];
                pickedObjects[pickedObjects.Count - 1].transform.DOScale(LetterContainer.instance.initialCookieScale, 0.2f);
                pickedObjects.Remove(pickedObjects[pickedObjects.Count - 1]);
                UpdateCurrentWord();

            }

            vertices = new List<Vector3>();
            vertices.AddRange(archivedVertices);
            vertices.Add(middleVertex);
            // The renderer was reset above, so the full polyline is drawn again each event.
            LineRenderer.AddLine(flrProps, vertices.ToList());
            LineRenderer.Apply();
        }
    }
    private void EasyTouch_On_DragStart(Gesture gesture)
    {
        if (gesture.pickedObject != null && gesture.pickedObject.tag == "CookieLetter")
        {
            var inputObject = gesture.pickedObject;
            LineRenderer.Reset();
            startVertex = new Vector3(inputObject.transform.position.x, inputObject.transform.position.y, 0f);

            flrProps.Radius = 0.05f;
            flrProps.LineJoin = FastLineRendererLineJoin.Round;
            // Nothing is cleared here; the lists rely on the previous drag end having emptied
            // them.
            pickedObjects.Add(inputObject);
            archivedVertices.Add(startVertex);
            GameManager.instance.PlayCookieChooseCookieClip();

            isDragStarted = true;
            UpdateCurrentWord();
            inputObject.transform.DOScale(LetterContainer.instance.largeCookieScale, 0.2f);
        }
    }

    private void UpdateCurrentWord()
    {
        if (SceneManager.GetActiveScene().name == "OnlineGameplay")
        {
            // Letters are sent in the order they were picked.
            OnlineGameplayScripts.instance.UpdateCurrentWord(pickedObjects.Select(p => p.GetComponent<CookieLetter>().Letter).ToList());
        }
        else if (SceneManager.GetActiveScene().name == "CookieMode")
        {
            CookieGameplayScripts.instance.UpdateCurrentWord(pickedObjects.Select(p => p.GetComponent<CookieLetter>().Letter).ToList());
        }
    }

    public void EndDrag()
    {
        // This unsubscribes without disabling the object; the handlers are only added again by
        // EnableDrag or the next OnEnable.
        DisableDrag();
        LineRenderer.Reset();
    }
}
