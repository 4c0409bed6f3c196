/*
 * Randomly picks which child objects stay live. On activation it keeps one random child, or every
 * child when activateAll is set, and tears down the rest. A station name can instead pick the
 * child whose name matches it. Activation cascades: a kept child that has its own JointObj runs
 * ActivateObj, and a dropped one gets DisableJoint, which sets disableAll and reruns ActivateObj
 * so its whole subtree is torn down. Start runs the first activation 0.05 s later as a coroutine
 * (only when activateOnSpawn is set) and registers the object with JointController right away.
 */
using Interactables.Base;
using Interactables.Items.Base;
using Interactables.Traps;
using Pathfinding;
using UnityEngine;
using System.Collections.Generic;

public class JointObj : MonoBehaviour
{
    public bool activateOnSpawn;
    public bool activateAll;
    public bool spawnExternalObjects;
    public List<GameObject> externalObjectList = new List<GameObject>();


    private string currStation;
    private bool spawned;
    /// <summary>
    /// Once true, ActivateObj keeps no child at all; only DisableJoint sets it, and nothing here
    /// clears it again.
    /// </summary>
    private bool disableAll;
    [SerializeField] private Random.State lastState;
    
    private void Start()
    {
        StartCoroutine(StartSpawn());

        JointController.RegisterJoint(gameObject);
    }

    /// <summary>
    /// A null or empty value is stored but triggers nothing; any other value reruns the
    /// station-based selection at once.
    /// </summary>
    public void SetCurrStation(string val)
    {
        currStation = val;

        if (!string.IsNullOrEmpty(currStation))
        {
            ActivateSubwayObj();
        }
    }
    

    private System.Collections.IEnumerator StartSpawn()
    {
        yield return new WaitForSeconds(0.05f);
        
        if (activateOnSpawn)
        {
            ActivateObj();   
        }
    }


    /// <summary>
    /// Only objects carrying their own JointObj react, and this is what makes nested joints choose
    /// in turn.
    /// </summary>
    private void ActivateIt(GameObject go)
    {
        JointObj jointComp = go.GetComponent<JointObj>();
        if (jointComp != null)
        {
            jointComp.ActivateObj();
        }
    }

    /// <summary>
    /// Tears down every gameplay side of a dropped object: HUDs of all InteractableObjects beneath
    /// it, nested joints (recursively), its collider, its grid obstacle, its trap and its item. The
    /// caller deactivates the GameObject separately.
    /// </summary>
    private void DisableIt(GameObject go)
    {
        var interactables = go.GetComponentsInChildren<InteractableObject>();
        foreach (var interactable in interactables)
        {
            interactable.DestroyHud();
        }

        JointObj jointComp = go.GetComponent<JointObj>();
        if (jointComp != null)
        {
            jointComp.DisableJoint();
        }

        var collComp = go.GetComponent<Collider>();
        if (collComp != null)
        {
            collComp.enabled = false;
        }

        var gridObsComp = go.GetComponent<DynamicGridObstacle>();
        if (gridObsComp != null)
        {
            // The obstacle's OnDestroy handler is called directly here, while the GameObject still
            // exists.
            gridObsComp.OnDestroy();
        }

        var trapComp = go.gameObject.GetComponent<TrapBase>();
        if (trapComp != null)
        {
            trapComp.DisarmTrap();
        }

        

        var itemComp = go.GetComponent<Item>();
        if (itemComp != null)
        {
            itemComp.DestroyIt();
        }



    }
    
     /// <summary>
     /// Random.Range with ints excludes the max, so with 4 children randIndex is 0..3; say 2, then
     /// child 2 is activated and children 0, 1 and 3 are torn down and hidden. With disableAll,
     /// randIndex is -1 and activateAll is ignored, so every child is dropped. With no children,
     /// the loop does nothing.
     /// </summary>
     private void ActivateObj()
    {
        var numOfChilds = transform.childCount;
        var randIndex = !disableAll ? Random.Range(0, numOfChilds) : -1;
        
        for (int i = 0; i < numOfChilds; ++i)
        {
            // Each child goes through its Activate or Disable path before SetActive, so the
            // cascade runs while the child is still in its old active state.
            if (i == randIndex || (activateAll && !disableAll ))
            {
                ActivateIt(transform.GetChild(i).gameObject);
            }
            else
            {
                   DisableIt(transform.GetChild(i).gameObject); 
            }

            transform.GetChild(i).gameObject.SetActive(i == randIndex || (activateAll && !disableAll));
        }
        
        // The controller is told after every pass, including the all-disabled pass from
        // DisableJoint.
        JointController.SprintJoint(gameObject);
        
    }

    /// <summary>
    /// Children are matched by exact GameObject name; if none matches, every child is torn down.
    /// The external objects are then reselected as well.
    /// </summary>
    private void ActivateSubwayObj()
    {
        var numOfChilds = transform.childCount;
        for (int i = 0; i < numOfChilds; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(transform.GetChild(i).name == currStation);

            if (transform.GetChild(i).name == currStation)
            {
                ActivateIt(transform.GetChild(i).gameObject);
            }
            else
            {
                DisableIt(transform.GetChild(i).gameObject);
            }
        }

        ActivateExternakObjects();

    }

    private void ActivateExternakObjects()
    {
        // Returns early when the feature is off or the list is empty, so Random.Range never sees a
        // zero count.
        if (!spawnExternalObjects || externalObjectList.Count <= 0)
        {
            return;
        }
        
        var randIndex = !disableAll ? Random.Range(0, externalObjectList.Count) : -1;
        if (externalObjectList.Count != 0)
        {
            var idx = 0;
            foreach (var objItem in  externalObjectList)
            {
                objItem.SetActive(idx == randIndex || activateAll);

                if (idx == randIndex || activateAll)
                {
                    ActivateIt(objItem);
                }
                else
                {
                    DisableIt(objItem);
                }
                
                idx++;
            }
        }
        
    }
    
    private void DisableJoint()
    {
        disableAll = true;
        ActivateObj();
    }

    private void Update()
    {
    }

    

   


}
