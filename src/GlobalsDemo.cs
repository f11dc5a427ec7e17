/*
 * Colours the object through a state machine. Start registers the Idle and PickColour states,
 * selects Idle and paints a first random colour. Update then runs the current state once per
 * frame. A left click switches to PickColour, which repaints at random and names Idle to follow. A
 * right click stores yellow in the Idle state, which paints it and clears it a frame later.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalsDemo : MonoBehaviour, ITFSMClient
{
    /// <summary>
    /// Palette for random picks. It must hold at least one colour, since an empty list leaves
    /// nothing to index.
    /// </summary>
    public List<Color> localColor;

    public TFSMState CurrentState { get; set; }
    public TFSMState PreviousState { get; set; }

    private void Start()
    {
        TFSM.Instance.RegisterState<Idle>(typeof(GlobalsDemo));
        TFSM.Instance.RegisterState<PickColour>(typeof(GlobalsDemo));
        TFSM.Instance.SetState(this, typeof(Idle));
        
        // First color is random
        PickAColorAtRandom();
    }

    void OnMouseOver()
    {
        if(Input.GetMouseButtonDown(0))
        {
            TFSM.Instance.SetState(this, typeof(PickColour));
        }
        else if(Input.GetMouseButtonDown(1))
        {
            // This only sets a field on the machine's Idle instance; the colour is applied later
            // by Idle's ExecuteStateLogic, not here.
            Idle idle = TFSM.Instance.GetState(this, typeof(Idle)) as Idle;
            idle.globalColour = Color.yellow;
        }
    }

    void PickAColorAtRandom()
    {
        Color localColour = Color.black;

        // Redraws while the pick matches the current colour, unless only one colour exists. With
        // red and green and the object red, drawing red loops again and drawing green ends it.
        do
        {
            localColour = localColor[Random.Range(0, localColor.Count)];
        }
        while (localColour == gameObject.renderer.material.color && localColor.Count > 1);

        gameObject.renderer.material.color = localColour;
    }
    
    void Update()
    {
        TFSM.Instance.Execute(this);
    }
    
    public class Idle : TFSMState
    {
        public Color globalColour = Color.black;
        private float globalCounter;
        private int frame = 0;
        private int firstFrame = 0;
        
        public override void PrepareToExecute(ITFSMClient obj)
        {
            
        }
        
        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            // Black means no colour is pending, so requesting black does nothing.
            if (globalColour != Color.black)
            {
                if (Time.frameCount != frame)
                {
                    frame = Time.frameCount;
                    if(firstFrame == 0)
                        firstFrame = frame;

                    globalCounter += Time.deltaTime;
                }
                
                GlobalsDemo owner = obj as GlobalsDemo;
                if (owner != null)
                {
                    owner.renderer.material.color = globalColour;
                }
                
                // Once a later frame has run, reset the state
                if (firstFrame != 0 && firstFrame != frame)
                {
                    firstFrame = 0;
                    frame = 0;
                    globalCounter = 0;
                    globalColour = Color.black; // Invalid color
                }
            }
            return null; // continue
        }
        
        public override void ExecutionDone(ITFSMClient obj)
        {
        }
    }
    
    public class PickColour : TFSMState
    {
        public override void PrepareToExecute(ITFSMClient obj)
        {
            
        }
        
        public override System.Type ExecuteStateLogic(ITFSMClient obj)
        {
            GlobalsDemo owner = obj as GlobalsDemo;
            if (owner != null) owner.PickAColorAtRandom();
            // Returns Idle's type after one repaint, where Idle returns null.
            return typeof(Idle);
        }
        
        public override void ExecutionDone(ITFSMClient obj)
        {
            
        }
    }
}
