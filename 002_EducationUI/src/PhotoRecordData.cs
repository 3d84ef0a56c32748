/*
 * Captures a snapshot of part of the map into a pooled BattlePhotoNode. start must run first, to
 * create the record list and a preloaded UnitManager. Then creatPhoto or creatPhotoByCamera shows
 * the map image and renders a hidden orthographic camera, copied from the stage camera or the
 * battle camera, into a RenderTexture the size of mainNode. It then reads the cameraSize rectangle
 * centred on cameraPos into a new texture, which photoLoader2 shows. stop destroys the shot camera
 * object and the render texture.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using EducationUI;
using System;

public class PhotoRecordData
{
    public int mapIndex;
    public Vector2 cameraPos;
    public Vector2 cameraSize;

    public List<HumanRecordData> humanRecordDatas;

    /// <summary>
    /// Holds the node from the latest creat call; each call replaces it, and likewise replaces
    /// _cameraObject, _camera and renderTexture.
    /// </summary>
    private BattlePhotoNode _photoNode;
    public UnitManager unitManager;
    EducationNode mainNode;
    Camera _camera;
    private GameObject _cameraObject;
    private NTexture _nTexture;
    public RenderTexture renderTexture;
    

    /// <summary>
    /// mainNode supplies the photo node pool, the map size and the battle camera to every later
    /// call.
    /// </summary>
    public PhotoRecordData(EducationNode mainNode)
    {
        this.mainNode = mainNode;
    }

    /// <summary>
    /// Must run before creatPhoto or stop, since stop clears humanRecordDatas and would throw on
    /// null otherwise.
    /// </summary>
    public void start()
    {
        humanRecordDatas = new List<HumanRecordData>();

        unitManager = new UnitManager();
        unitManager.mainNode = mainNode;
        unitManager.preload();
    }

    /// <summary>
    /// Destroys the shot camera object and the render texture; the NTexture is just dereferenced
    /// here.
    /// </summary>
    public void stop()
    {
        humanRecordDatas.Clear();

        UnityEngine.Object.Destroy(_cameraObject);
        _camera = null;
        
        unitManager = null;
        UnityEngine.Object.Destroy(renderTexture);
        renderTexture = null;
    }

    public BattlePhotoNode creatPhoto()
    {
        _photoNode = mainNode.popBattlePhotoNode();
        _photoNode.SetPivot(0.5f, 0.5f, true);
        _photoNode.xy = Vector2.zero;
        _photoNode.photoLoader.visible = true;
        _photoNode.photoLoader2.visible = false;
        _photoNode.photoRecordData = this;
        _photoNode.size = cameraSize;

        var loader = _photoNode.photoLoader;
        loader.url = "ui://EducationUI/Map" + mapIndex;
        loader.SetSize(mainNode.width, mainNode.height);
        // Offsets the map so that cameraPos lands at the node's centre; for example, size
        // (200,100) and pos (300,400) give (-200,-350).
        loader.xy = cameraSize / 2 - cameraPos;

        // Depth 0 means the texture has no depth buffer, and its size is mainNode's width and
        // height truncated to whole pixels.
        renderTexture = new RenderTexture((int)mainNode.width, (int)mainNode.height, 0);

        foreach (var data in humanRecordDatas)
        {
            var config = DataHandler<HumanDataHandler>.Instance.configRoot.humanConfigs.objectValue(data.configIndex, null);
        }

        // GameObject.Find returns null when no object is named "Stage Camera", and the next line
        // then throws.
        var stageCameraObject = GameObject.Find("Stage Camera");
        var sourceCamera = stageCameraObject.GetComponent<Camera>();

        _cameraObject = new GameObject("CameraForShot");
        _camera = _cameraObject.AddComponent<Camera>();

        // 设置新摄像机位置与角度为导航摄像机相同

        _cameraObject.transform.position = stageCameraObject.transform.position;
        _camera.orthographic = true;
        _camera.orthographicSize = sourceCamera.orthographicSize;
        _camera.transform.position = stageCameraObject.transform.position;
        _camera.transform.rotation = sourceCamera.transform.rotation;
        _camera.transform.localScale = sourceCamera.transform.localScale;
        _camera.nearClipPlane = sourceCamera.nearClipPlane;
        _camera.farClipPlane = sourceCamera.farClipPlane;
        _camera.renderingPath = sourceCamera.renderingPath;
        // Nothing means Render draws over the texture without clearing it first; the camera stays
        // disabled, so it draws only on the explicit Render call.
        _camera.clearFlags = CameraClearFlags.Nothing;
        _camera.enabled = false;

        _camera.targetTexture = renderTexture;
        _camera.Render();

        // ReadPixels in CaptureScreenshot reads from the active render target, so the target must
        // be set before the capture and reset afterwards.
        RenderTexture.active = renderTexture;

        var rect = createRect(cameraPos, cameraSize, mainNode);
        var texture2D = CaptureScreenshot(rect);

        _nTexture = new NTexture(texture2D);
        _photoNode.photoLoader2.texture = _nTexture;

        RenderTexture.active = null;
        _camera.targetTexture = null;

        // Swaps from the map loader to the captured texture.
        _photoNode.photoLoader.visible = false;
        _photoNode.photoLoader2.visible = true;

        return _photoNode;
    }

    public BattlePhotoNode creatPhotoByCamera()
    {
        _photoNode = mainNode.popBattlePhotoNode();
        _photoNode.SetPivot(0.5f, 0.5f, true);
        _photoNode.xy = Vector2.zero;
        _photoNode.photoLoader.visible = true;
        _photoNode.photoLoader2.visible = false;
        _photoNode.photoRecordData = this;
        _photoNode.size = cameraSize;

        var loader = _photoNode.photoLoader;
        loader.url = "ui://EducationUI/Map" + mapIndex;
        loader.SetSize(mainNode.width, mainNode.height);
        loader.xy = cameraSize / 2 - cameraPos;

        renderTexture = new RenderTexture((int)mainNode.width, (int)mainNode.height, 0);

        var battleCamera = mainNode.battleCamera;

        _cameraObject = new GameObject("CameraForShot");
        _camera = _cameraObject.AddComponent<Camera>();

        // 设置新摄像机位置与角度为战斗摄像机相同

        _cameraObject.transform.position = battleCamera.transform.position;
        _camera.orthographic = true;
        _camera.orthographicSize = battleCamera.orthographicSize;
        _camera.transform.position = battleCamera.transform.position;
        _camera.transform.rotation = battleCamera.transform.rotation;
        _camera.transform.localScale = battleCamera.transform.localScale;
        // Also copies backgroundColor, which creatPhoto leaves at the camera default.
        _camera.backgroundColor = battleCamera.backgroundColor;
        _camera.nearClipPlane = battleCamera.nearClipPlane;
        _camera.farClipPlane = battleCamera.farClipPlane;
        _camera.renderingPath = battleCamera.renderingPath;
        _camera.clearFlags = CameraClearFlags.Nothing;
        _camera.enabled = false;

        _camera.targetTexture = renderTexture;
        _camera.Render();

        RenderTexture.active = renderTexture;

        FairyGUIAction.transformPoint(mainNode.battleNode.effectLayer, cameraPos, mainNode.battleScene.battleNode, null);

        var rect = createRect(cameraPos, cameraSize, mainNode);
        var texture2D = CaptureScreenshot(rect);

        _nTexture = new NTexture(texture2D);
        _photoNode.photoLoader2.texture = _nTexture;

        RenderTexture.active = null;
        _camera.targetTexture = null;

        _photoNode.photoLoader.visible = false;
        _photoNode.photoLoader2.visible = true;

        return _photoNode;
    }

    /// <summary>
    /// Turns a centre point and a size into a corner rect and mirrors y against node.height; for
    /// example, height 1000, pos (300,400) and size (200,100) give x 200, y 550, width 200 and
    /// height 100.
    /// </summary>
    Rect createRect(Vector2 pos, Vector2 size, EducationNode node)
    {
        return new Rect(pos.x - size.x / 2, node.height - pos.y - size.y / 2, size.x, size.y);
    }

    Texture2D CaptureScreenshot(Rect rect)
    {
        // Uses RGB24 without mipmaps, and Apply uploads the read pixels so the texture can be
        // drawn.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        return screenShot;
    }
}
