/*
 * Simulates an enemy cart moving along a hand-built station graph, which the player chases by
 * selecting station buttons. GenerateNewPathAndPrepareToMove picks a target, grows simple paths
 * outward from the start for eight rounds, keeps those that end at the target, and picks one at
 * random. MoveCart steps the cart one node along that path and pushes the new position to the path
 * visuals and the enemy buttons. Update steps the cart each time the UI selection changes, and
 * plans a new path from the current node when the target is reached while isMoving is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestPath : MonoBehaviour
{
    /// <summary>
    /// Nodes use ids 1 to 16. Each connection array lists the ids that node's paths may step to,
    /// and is read exactly as written here.
    /// </summary>
    List<NodeLocation> graph = new List<NodeLocation>();

    /// <summary>
    /// Candidate paths, each a list of nodes from the start. This list is not cleared when a new
    /// path is generated.
    /// </summary>
    List<List<NodeLocation>> availablePathes = new List<List<NodeLocation>>();

    List<NodeLocation> selectedPath = new List<NodeLocation>();

    List<Button> subwayStationsButtons;
    List<Button> enemyPositionsList;

    List<TestSubwayPathVis> subwayPath;

    NodeLocation startNode;
    NodeLocation targetNode;

    NodeLocation currentNode;
    NodeLocation nextNode;

    bool isMoving;

    GameObject playerSelectedStation;

    /// <summary>
    /// The three objects found here must exist in the scene, or the lookups fail.
    /// </summary>
    private void Start()
    {
        subwayPath = GameObject.Find("SubwayPath").GetComponentsInChildren<TestSubwayPathVis>().ToList();

        subwayStationsButtons = GameObject.Find("PlayerStationControl").GetComponentsInChildren<Button>().ToList();

        enemyPositionsList = GameObject.Find("EnemyCurPosition").GetComponentsInChildren<Button>().ToList();



        graph.Add(new NodeLocation(1, new int[] { 3 }));
        graph.Add(new NodeLocation(2, new int[] { 4 }));
        graph.Add(new NodeLocation(5, new int[] { 4 }));
        graph.Add(new NodeLocation(11, new int[] { 10 }));
        graph.Add(new NodeLocation(14, new int[] { 12 }));
        graph.Add(new NodeLocation(15, new int[] { 13 }));
        graph.Add(new NodeLocation(16, new int[] { 6, 12 }));
        graph.Add(new NodeLocation(3, new int[] { 1, 4, 6 }));
        graph.Add(new NodeLocation(4, new int[] { 2, 3, 5, 8 }));
        graph.Add(new NodeLocation(6, new int[] { 16, 3, 7, 12 }));
        graph.Add(new NodeLocation(7, new int[] { 6, 3, 8, 9 }));
        graph.Add(new NodeLocation(8, new int[] { 4, 10, 7, 9 }));
        graph.Add(new NodeLocation(9, new int[] { 7, 10, 8, 13 }));
        graph.Add(new NodeLocation(10, new int[] { 9, 11, 8, 13 }));
        graph.Add(new NodeLocation(12, new int[] { 16, 6, 14, 13 }));
        graph.Add(new NodeLocation(13, new int[] { 9, 10, 12, 15 }));

        Reset();
    }

    /// <summary>
    /// nextNode must already be set. The first call takes the start node that
    /// GenerateNewPathAndPrepareToMove stores there.
    /// </summary>
    void MoveCart()
    {
        Debug.Log("MoveCart");
        currentNode = nextNode;
        nextNode = GetNextNode();

        NotifySubwaypath();
        MarkEnemyPosition();
    }

    void Update()
    {
        // isMoving gates this block, so a new route is planned only while it is set. This block
        // clears it.
        if (currentNode == targetNode)
        {
            if (isMoving == true)
            {
                isMoving = false;
                Debug.Log("target Is reached " + currentNode.id + " " + nextNode.id);
                GenerateNewPathAndPrepareToMove(false);
                MoveCart();
            }
        }

        if (EventSystem.current.currentSelectedGameObject == null) return;
        // Any change of the selected UI object counts as one player move, and the cart answers
        // with one step.
        if (EventSystem.current.currentSelectedGameObject != playerSelectedStation)
        {
            playerSelectedStation = EventSystem.current.currentSelectedGameObject;
            MoveCart();
        }

        // Buttons are matched to stations by the name "Button" followed by the node id.
        if (EventSystem.current.currentSelectedGameObject.name.Equals("Button" + currentNode.id))
        {
            Debug.Log("chase completed. enemy busted");
        }
    }

    /// <summary>
    /// One breadth round over every unfinished path: each path is replaced by copies of it extended
    /// with one neighbour that is not already in it. From [1], one round gives [1,3]. The next
    /// round gives [1,3,4] and [1,3,6], and 1 is skipped because it is already on the path. Paths
    /// that already end at the target are left as they are.
    /// </summary>
    void GetNearestConnection()
    {
        List<List<NodeLocation>> newPathes = new List<List<NodeLocation>>();

        List<List<NodeLocation>> pathForRemoval = new List<List<NodeLocation>>();
        foreach (var path in availablePathes)
        {
            if (path.Last() == targetNode) continue;

            foreach (var item in path.Last().connections)
            {
                bool skip = false;
                List<NodeLocation> temp = new List<NodeLocation>();
                temp.AddRange(path);
                var f = FindNodeById(item);

                if (temp.Contains(f))
                {
                    skip = true;
                }

                temp.Add(f);
                if (skip == false)
                {
                    newPathes.Add(temp);
                }

                pathForRemoval.Add(path);
            }
        }

        foreach (var item in pathForRemoval)
        {
            availablePathes.Remove(item);
        }

        availablePathes.AddRange(newPathes);
    }

    void RemoveUncompletedPath()
    {
        // Only paths that end at the target survive. After eight rounds, any path is at most nine
        // nodes long.
        availablePathes.RemoveAll(a => !(a.Last() == targetNode));
    }

    /// <summary>
    /// A linear search by id. An unknown id logs an error and returns null.
    /// </summary>
    NodeLocation FindNodeById(int id)
    {
        foreach (var node in graph)
        {
            if (node.id == id)
            {
                return node;
            }
        }

        Debug.LogError("node" + id + " not found");
        return null;
    }

    void DebugPrint()
    {
        foreach (var item in availablePathes)
        {
            string path = string.Empty;
            foreach (var tt in item)
            {
                path += tt.id + " ";
            }
            Debug.Log("path --" + path);
        }
    }

    private void NotifySubwaypath()
    {
        if (currentNode == null) return;
        subwayPath.ForEach(a => { a.CurrentStation = currentNode.id; a.NextStation = nextNode.id; });
    }

    /// <summary>
    /// Returns the node after the current one in the selected path. At the last node the clamp
    /// returns that same node, so the cart stays on the target. A node that is not in the path
    /// gives index -1 + 1 = 0, which is the path's first node.
    /// </summary>
    NodeLocation GetNextNode()
    {
        int currIndex = selectedPath.FindIndex(x => x == currentNode);
        currIndex = currIndex + 1;
        currIndex = Mathf.Clamp(currIndex, 0, selectedPath.Count - 1);
        return selectedPath[currIndex];
    }

    /// <summary>
    /// Unless a random start is asked for, the new path starts where the cart is. The result is
    /// left in nextNode, for MoveCart to take.
    /// </summary>
    void GenerateNewPathAndPrepareToMove(bool randomStartPoint = false)
    {

        if (randomStartPoint)
        {
            startNode = GetRandomNode(null);
        }
        else if (currentNode != null)
        {
            startNode = currentNode;
        }

        targetNode = GetRandomNode(startNode);

        List<NodeLocation> firstPath = new List<NodeLocation>();
        firstPath.Add(startNode);

        availablePathes.Add(firstPath);

        for (int i = 0; i < 8; i++)
        {
            GetNearestConnection();
        }

        RemoveUncompletedPath();
        DebugPrint();

        selectedPath = availablePathes[Random.Range(0, availablePathes.Count)];

        nextNode = startNode;
    }

    /// <summary>
    /// Every enemy button is re-enabled first, then only the one naming the cart's node is
    /// disabled.
    /// </summary>
    void MarkEnemyPosition()
    {
        enemyPositionsList.ForEach(a => a.interactable = true);
        foreach (var item in enemyPositionsList)
        {
            if (item.name.Equals("Button" + currentNode.id))
            {
                item.interactable = false;
            }
        }
    }


    /// <summary>
    /// Random.Range(1, 17) on ints yields ids 1 to 16, all of which exist in graph. Passing null
    /// accepts the first pick.
    /// </summary>
    NodeLocation GetRandomNode(NodeLocation node)
    {
        NodeLocation randomNode = FindNodeById(Random.Range(1, 17));

        while (randomNode == node)
        {
            randomNode = FindNodeById(Random.Range(1, 17));
        }

        return randomNode;
    }

    public void Reset()
    {
        GenerateNewPathAndPrepareToMove(true);

        int rndPlayerStationBtn = Random.Range(0, subwayStationsButtons.Count);

        // The button index is redrawn until it differs from both the start id and the next id. A
        // button index is compared directly with node ids here.
        while (rndPlayerStationBtn == startNode.id || rndPlayerStationBtn == nextNode.id)
        {
            rndPlayerStationBtn = Random.Range(0, subwayStationsButtons.Count);
        }

        playerSelectedStation = subwayStationsButtons[rndPlayerStationBtn].gameObject;

        EventSystem.current.SetSelectedGameObject(playerSelectedStation);

        isMoving = true;
        MoveCart();
    }

    class NodeLocation
    {
        public int id;
        public int[] connections;
        public string name;

        public NodeLocation(int id, int[] connections)
        {
            this.id = id;
            this.connections = connections;
        }
    }
}
