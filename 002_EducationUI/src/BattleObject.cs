/*
 * Builds and tears down one battle stage. start stores the stage config, creates and starts the
 * camera, asks the unit manager for a room, buildings and humans, and links a 50 by 50 grid of
 * cells. It then enters Prepare. update drives the status object, the camera and the room's path
 * scan each frame. stop clears the status callbacks, deletes units by group and stops the camera.
 * The unit manager and data are read through battleNode, so battleNode must be set before start.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class BattleObjectStatus
{
    public const int None = 0;
    public const int Prepare = 1;
    public const int Stay = 2;
    public const int Start = 3;
    public const int Stop = 4;
}

public class BattleObject
{
    public EducationUI.BattleNode battleNode;

    private StatusObject _statusObject;

    private Room room;

    private GridObject[][] _gridObjects;

    public UnitManager unitManager
    {
        get
        {
            return battleNode.unitMgr;
        }
    }

    public EducationData educationData
    {
        get
        {
            return battleNode.mainData;
        }
    }

    public EducationUI.EducationNode educationNode
    {
        get
        {
            return battleNode.mainNode;
        }
    }

    public CameraObject cameraObject
    {
        get;
        private set;
    }

    public StageConfig stageConfig
    {
        get;
        private set;
    }

    public int status
    {
        get
        {
            return _statusObject.status;
        }
        set
        {
            _statusObject.status = value;
        }
    }

    public Dictionary<int, Action> statusActions
    {
        get
        {
            return _statusObject.statusActions;
        }
    }

    public Dictionary<int, Action<float>>
        updateActions
    {
        get
        {
            return _statusObject.updateActions;
        }
    }

    public Dictionary<int, Action> leaveActions
    {
        get
        {
            return _statusObject.leaveActions;
        }
    }

    public void start(StageConfig config)
    {
        stageConfig = config;

        cameraObject = new CameraObject();
        cameraObject.battleObject = this;
        cameraObject.start();

        loadRoom();
        loadBuilding();
        loadHuman();

        // The status object is created only after every unit is loaded, so reading status or the
        // action tables earlier in start would dereference null.
        _statusObject = new StatusObject();
        status = BattleObjectStatus.Prepare;
    }

    public void update(float dt)
    {
        // Relies on start having run: _statusObject and cameraObject are null before start and
        // again after stop.
        _statusObject.update(dt);
        cameraObject.update(dt);
        // room is null after unloadRoom, or when creatRoom gave null; the null-conditional then
        // skips the path scan.
        room?.aStarPathScan();
    }

    public void stop()
    {

        statusActions.Clear();
        updateActions.Clear();
        leaveActions.Clear();
        _statusObject = null;

        unloadRoom();
        unloadHuman();
        unloadBuilding();
        cameraObject.stop();
        cameraObject = null;
    }
    //swipe
    private void cameraBegin(SwipeGesture swipeGesture)
    {

    }

    private void cameraMove(SwipeGesture swipeGesture)
    {
        
    }

    private void cameraEnd(SwipeGesture swipeGesture)
    {

    }

    /// <summary>
    /// Grid size in cells; a new Vector2 is built on every read.
    /// </summary>
    public Vector2 gridSize
    {
        get
        {
            return new Vector2(50,50);
        }
    }

    /// <summary>
    /// World units per grid cell, used to turn a cell position into a building position.
    /// </summary>
    public float unitsPerGrid
    {
        get
        {
            return 100;
        }
    }

    #region Room
    private void loadRoom()
    {
        room = unitManager.creatRoom();
        reloadGrid();
    }

    private void unloadRoom()
    {
        unitManager.deleteUnits(UnitGroup.Room);
        room = null;
    }

    #endregion

    #region Building
    private void loadBuilding()
    {
        var buildings = new List<BuildingCreatConfig>();

        foreach (var objectConfig in stageConfig.buildings)
        {
            // Entries whose count is not IC.NotFound are only collected here. Entries with
            // IC.NotFound are placed right away: their building id is looked up in the building
            // config table, and an id with no config is skipped.
            if (objectConfig.Value.count != IC.NotFound)
            {
                buildings.Add(objectConfig.Value);
            }
            else
            {
                var config = DictionaryConvert.objectValue(educationData.buildingConfigRoot.buildingConfigs, objectConfig.Value.buildingId, (BuildingConfig)null);
                if (config != null)
                {
                    var instanceData = new BuildingInstanceData();
                    instanceData.buildingConfig = config;
                    instanceData.pos = new Vector2(objectConfig.Value.posX, objectConfig.Value.posY);
                    var building = unitManager.creatBuilding(instanceData);
                    // Shifts the grid so its centre sits at the origin, then scales to world
                    // units. For example, cell (25,25) minus (25,25) gives (0,0). Cell (30,20)
                    // gives (5,-5)*100 = (500,-500).
                    building.position = (instanceData.pos - gridSize/2)*unitsPerGrid;
                }
            }
        }
    }

    private void unloadBuilding()
    {
        unitManager.deleteUnits(UnitGroup.Building);
    }
    #endregion

    #region Human
    private void loadHuman()
    {
        // Creates 40 humans from human config id 1 and 10 from id 3, with null given as the
        // lookup's fallback value.
        for (int i = 0; i < 40; i++)
        {
            var humanConfig = DictionaryConvert.objectValue(educationData.humanConfigRoot.humanConfigs, 1, (HumanConfig)null);
            unitManager.creatHuman(humanConfig);
        }

        for (int i = 0; i < 10; i++)
        {
            var humanConfig = DictionaryConvert.objectValue(educationData.humanConfigRoot.humanConfigs, 3, (HumanConfig)null);
            unitManager.creatHuman(humanConfig);
        }
    }

    private void unloadHuman()
    {
        unitManager.deleteUnits(UnitGroup.Human);
    }
    #endregion

    #region Grid
    /// <summary>
    /// The first index runs along x and the second along y. Neighbours are linked in a second pass
    /// so that every target cell already exists. Along the first index a cell links up and down,
    /// and along the second it links left and right. Edge cells get null links.
    /// </summary>
    private void reloadGrid()
    {
        _gridObjects = new GridObject[(int)gridSize.x][];
        for (int i = 0; i < gridSize.x; i++)
        {
            var gridObjectArray = new GridObject[(int)gridSize.y];
            for (int j = 0; j < gridSize.y; j++)
            {
                gridObjectArray[j] = new GridObject();
            }
            _gridObjects[i] = gridObjectArray;
        }

        for (int i = 0; i < gridSize.x; i++)
        {
            var gridObjectArray = _gridObjects[i];
            for (int j = 0; j < gridSize.y; j++)
            {
                var gridObject = gridObjectArray[j];
                gridObject.upObj = i - 1 >= 0 ? _gridObjects[i - 1][j] : null;
                gridObject.downObj = i + 1 < gridSize.x ? _gridObjects[i + 1][j] : null;
                gridObject.leftObj = j - 1 >= 0 ? _gridObjects[i][j - 1] : null;
                gridObject.rightObj = j + 1 < gridSize.y ? _gridObjects[i][j + 1] : null;
            }
        }
    }

    public void setGridState(Vector2 pos, int up, int down, int left, int right)
    {
        // Only the upper bounds are checked, and the position is truncated to int. For example,
        // (49.7, 3) hits cell [49][3], while (50, 3) is ignored.
        if (pos.x >= gridSize.x || pos.y >= gridSize.y)
        {
            return;
        }
        _gridObjects[(int)pos.x][(int)pos.y].changeGridState(up, down, left, right);
    }

    #endregion
}
