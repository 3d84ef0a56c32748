/*
 * Draws a sprite's texture as a grid of quads in a dynamic Unity mesh. Setting frameName loads the
 * sprite and builds one base quad (_verts) sized to the texture. setGridWidthAndHeight splits that
 * quad into row-major cells kept in _originalVertex and copied into _vertex. The per-cell setters
 * change _vertex and set _dirty, and lateUpdate rebuilds the mesh from _vertex only while _dirty
 * is set. Cell sizes come from size and _verts, so the frame must be set before the grid is made.
 */
using UnityEngine;

/**
 * @brief Grid node
 */
public class CCSpriteGridNode : CCNode
{

	private CCSpriteVertexes vertexes {
		get {
			return _verts;
		}
	}

	public CCSpriteVertexes[] vertex {
		get {
			return _vertex;
		}
	}

	public uint gridWidth {
		get {
			return _gridWidth;
		}
	}

	public uint gridHeight {
		get {
			return _gridHeight;
		}
	}

	uint CCSpriteGridNodeLargeNumber = 255;

	CCSpriteVertexes _verts = new CCSpriteVertexes();

	uint _gridWidth = 1;
	
	uint _gridHeight = 1;

	uint _gridCount = 0;
	
	bool _dirty = false;

	/// <summary>
	/// Working quads that are edited and drawn, one per cell in row-major order (index = y *
	/// gridWidth + x), the same indexing as the three arrays below.
	/// </summary>
	CCSpriteVertexes[] _vertex;
	/// <summary>
	/// Rest quads built by createGrid; resetGrid and the reset* methods restore _vertex from these.
	/// </summary>
	CCSpriteVertexes[] _originalVertex;
	bool[] _gridIsEdge;
	bool[] _gridIsLocked;

	Vector2 _textureOffset;
	Vector2 _textureSize;

	string _bundleName;
	string _frameName;

	public uint gridCount {
		get {
			return _gridCount;
		}
	}

	public bool dirty
	{
		get {
			return _dirty;
		}
	}

	public static CCSpriteGridNode gridNode(string frameName, string bundleName = null)
	{
		return gridNode<CCSpriteGridNode>(frameName, bundleName);
	}

	public static T gridNode<T>(string frameName, string bundleName = null) where T : CCSpriteGridNode
	{
        // bundleName is set first because the frameName setter loads the texture at once and reads
        // _bundleName, while the bundleName setter loads nothing.
        T node = CCSpriteGridNode.node<T>("GridNode");
		node.bundleName = bundleName;
		node.frameName = frameName;
		return node;
	}

	public static CCSpriteGridNode gridNode()
	{
        return node<CCSpriteGridNode>("GridNode");
	}

	public string bundleName {
		get {
            return _bundleName;
		}
		set {
			if (_bundleName == value) {
				return;
			}

            _bundleName = value;
        }
	}

	public string frameName {
		get {
            return _frameName;
		}
		set {
			if (_frameName == value) {
				return;
			}

			_frameName = value;
			updateTexture();
		}
	}

	MeshFilter _filter;
	Mesh _mesh;

    protected override void Awake()
    {
        base.Awake();

        // The node gets its own renderer, material, filter and mesh here; updateTexture and
        // lateUpdate use them later, so they need Awake to have run.
        render = gameObject.AddComponent<MeshRenderer>();
        render.material = new Material(Shader.Find("Sprites/Default"));
        _filter = gameObject.AddComponent<MeshFilter>();
        _mesh = new Mesh();
        // MarkDynamic tells Unity the mesh is rewritten often, which lateUpdate does on every
        // dirty frame.
        _mesh.MarkDynamic();
    }

	void updateTexture() {
		// A null frame leaves size at zero and the base quad untouched.
		size = Vector2.zero;
		if (_frameName == null) {
			return;
		}

		Sprite sprite = SingletonData<CacheUtils>.Instance.AddSprite(_frameName, anchorPoint, _bundleName);

        Texture2D texture = sprite.texture;

        render.material.mainTexture = texture;

        // Texture pixels are divided by the shared scale, so a 256-pixel-wide texture at scale 2
        // gives a width of 128.
        _textureSize = new Vector2(texture.width / SingletonData<BattleUtils>.Instance.scale, texture.height / SingletonData<BattleUtils>.Instance.scale);
        size = _textureSize;

		// The base quad spans from (0,0) to size and maps the whole texture with 0..1 coordinates,
		// not any sub-rectangle of the sprite.
		float left = 0;
		float bottom = 0;
		float right = left + _textureSize.x;
		float top = bottom + _textureSize.y;

		_verts.bl.position = new Vector4(left, bottom, 0,1);
		_verts.br.position = new Vector4(right, bottom, 0,1);
		_verts.tr.position = new Vector4(right, top , 0,1);
		_verts.tl.position = new Vector4(left, top, 0,1);

		_verts.bl.texCoord1 = new Vector2(0, 0);
		_verts.br.texCoord1 = new Vector2(1, 0);
		_verts.tr.texCoord1 = new Vector2(1, 1);
		_verts.tl.texCoord1 = new Vector2(0, 1);

		// Corners stay clear until handleColorChanged writes a colour.
		_verts.bl.color = Color.clear;
		_verts.br.color = Color.clear;
		_verts.tr.color = Color.clear;
		_verts.tl.color = Color.clear;
	}

	public override void handleColorChanged() {
		base.handleColorChanged();

		// Colour is premultiplied by alpha, e.g. (1, 0.5, 0, 0.5) becomes (0.5, 0.25, 0, 0.5).
		// Only the base quad changes, so cells take the colour only when createGrid next copies
		// it.
		Color premultiplied = _displayColor;
		premultiplied.r *= _displayColor.a;
		premultiplied.g *= _displayColor.a;
		premultiplied.b *= _displayColor.a;
		_verts.bl.color = premultiplied;
		_verts.br.color = premultiplied;
		_verts.tr.color = premultiplied;
		_verts.tl.color = premultiplied;
		_dirty = true;
	}

	public override void lateUpdate(float dt) {
		base.lateUpdate(dt);

		// A 1x1 grid never allocates _vertex, so nothing is drawn in that case.
		if (_vertex == null || !_dirty) {
			return;
		}

		// main thing that update the data
		_dirty = false;
		uint totalNum = _gridWidth * _gridHeight;
		uint totalVertexCount = 4 * totalNum;
		uint totalTriangleIndex = 6 * totalNum;

		// Each cell adds four vertices in the order bl, tl, tr, br; the uv and colour arrays use
		// the same order.
		var vertices = new Vector3[totalVertexCount];
		for (uint i = 0; i < totalNum; i++) {
			int first = (int)i * 4;
			vertices[first] = _vertex[i].bl.position;
			vertices[first + 1] = _vertex[i].tl.position;
			vertices[first + 2] = _vertex[i].tr.position;
			vertices[first + 3] = _vertex[i].br.position;
		}

		var uvs = new Vector2[totalVertexCount];
		for (uint i = 0; i < totalNum; i++) {
			int first = (int)i * 4;
			uvs[first] = _vertex[i].bl.texCoord1;
			uvs[first + 1] = _vertex[i].tl.texCoord1;
			uvs[first + 2] = _vertex[i].tr.texCoord1;
			uvs[first + 3] = _vertex[i].br.texCoord1;
		}

		int[] indices = new int[totalTriangleIndex];

		int cnt = 0;
		// Triangles (first, first+1, first+2) and (first+2, first+3, first) are bl-tl-tr and
		// tr-br-bl, clockwise with x right and y up; cell 1 uses 4,5,6 and 6,7,4.
		for (uint i = 0; i < totalVertexCount; i += 4) {
			int first = (int)i;
			indices[cnt++] = first;
			indices[cnt++] = first + 1;
			indices[cnt++] = first + 2;
			indices[cnt++] = first + 2;
			indices[cnt++] = first + 3;
			indices[cnt++] = first;
		}

		var colors = new Color32[totalVertexCount];
		for (uint i = 0; i < totalNum; i++) {
			int first = (int)i * 4;
			colors[first] = _vertex[i].bl.color;
			colors[first + 1] = _vertex[i].tl.color;
			colors[first + 2] = _vertex[i].tr.color;
			colors[first + 3] = _vertex[i].br.color;
		}

		// Clearing first keeps the old triangle list from indexing past a new, shorter vertex
		// array.
		_mesh.Clear();
		_mesh.vertices = vertices;
		_mesh.uv = uvs;
		_mesh.triangles = indices;
		_mesh.colors32 = colors;

        _filter.mesh = _mesh;
    }

	/// <summary>
	/// Grid width and height are left alone here; setGridWidthAndHeight sets them right after.
	/// </summary>
	void cleanUp() {
		_vertex = null;
		_originalVertex = null;
		_gridIsEdge = null;
		_gridIsLocked = null;
		_gridCount = 0;
	}

	/// <summary>
	/// Sets the grid width and height.
	/// </summary>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public void setGridWidthAndHeight(uint width, uint height) {
		if (_vertex != null) {
			cleanUp();
		}

		_gridWidth = width;
		_gridHeight = height;

		// With a width and height of 1, the arrays stay null after cleanUp and the node draws no
		// grid.
		if (width > 1 || height > 1) {
			_gridCount = width * height;
			_vertex = new CCSpriteVertexes[_gridCount];
			_originalVertex = new CCSpriteVertexes[_gridCount];
			_gridIsEdge = new bool[_gridCount];
			_gridIsLocked = new bool[_gridCount];
			// createGrid runs first because resetGrid copies the originals it builds and runs only
			// because createGrid set _dirty.
			createGrid();
			resetGrid();
		}
	}

	void createGrid() {
		uint index = 0;
		for (uint y = 0; y < _gridHeight; y++) {
			for (uint x = 0; x < _gridWidth; x++) {
				createSpriteGridVertexs(index, x, y);
				// Flags the outer ring; in a 3x3 grid only index 4 is not an edge.
				_gridIsEdge[index] = (y == 0 || y == _gridHeight - 1 || x == 0 || x == _gridWidth - 1);
				_gridIsLocked[index] = false;
				index++;
			}
		}
		_dirty = true;
	}

	/// <summary>
	/// Each cell covers a 1/gridWidth by 1/gridHeight share of size, e.g. column 1 of 4 spans 0.25
	/// to 0.5 of size.x, but keeps the full base texture coordinates.
	/// </summary>
	void createSpriteGridVertexs(uint index, uint column, uint row) {
		float lx = (float)column / _gridWidth;
		float ly = (float)row / _gridHeight;

		float hx = 1.0f / _gridWidth;
		float hy = 1.0f / _gridHeight;

		var quad = new CCSpriteVertexes();
		// Only the original is stored here; _vertex is filled later by resetGrid.
		_originalVertex[index] = quad;
		quad.bl.position = new Vector4(vertexes.bl.position.x + size.x * lx, vertexes.bl.position.y + size.y * ly, 0.0f,1f);
		quad.br.position = new Vector4(vertexes.bl.position.x + size.x * (lx + hx), vertexes.bl.position.y + size.y * ly, 0.0f, 1f);
		quad.tr.position = new Vector4(vertexes.bl.position.x + size.x * (lx + hx), vertexes.bl.position.y + size.y * (ly + hy), 0.0f, 1f);
		quad.tl.position = new Vector4(vertexes.bl.position.x + size.x * lx, vertexes.bl.position.y + size.y * (ly + hy), 0.0f, 1f);

		quad.bl.color = vertexes.bl.color;
		quad.br.color = vertexes.br.color;
		quad.tr.color = vertexes.tr.color;
		quad.tl.color = vertexes.tl.color;

		quad.bl.texCoord1 = vertexes.bl.texCoord1;
		quad.br.texCoord1 = vertexes.br.texCoord1;
		quad.tr.texCoord1 = vertexes.tr.texCoord1;
		quad.tl.texCoord1 = vertexes.tl.texCoord1;
	}

	void markAsDirty() {
		_dirty = true;
	}

	void resetGrid() {
		if (!_dirty) {
			return;
		}

		for (uint i = 0; i < _gridCount; i++) {
			// Each working quad is replaced by copy() of its original; the method runs only while
			// _dirty is set and clears it afterwards.
			_vertex[i] = _originalVertex[i].copy() as CCSpriteVertexes;
		}

		_dirty = false;
	}

	bool isEdge(uint index) {
		return _gridIsEdge[index];
	}
	
	void setVertex(uint index, Vector2 position) {
		if (_gridIsLocked[index]) {
			return;
		}

		// The cell keeps its one-cell size and its bottom-left corner moves to position; with
		// width 4 and size.x 100, br.x = position.x + 25.
		float lx = 1f / _gridWidth;
		float ly = 1f / _gridHeight;

		_vertex[index].bl.position.x = position.x;
		_vertex[index].bl.position.y = position.y;
		_vertex[index].br.position.x = position.x + lx * size.x;
		_vertex[index].br.position.y = position.y;
		_vertex[index].tr.position.x = position.x + lx * size.x;
		_vertex[index].tr.position.y = position.y + ly * size.y;
		_vertex[index].tl.position.x = position.x;
		_vertex[index].tl.position.y = position.y + ly * size.y;
		_dirty = true;
	}

	void setTextureCoordinate(uint index, Vector2 coordinate) {
		if (_gridIsLocked[index]) {
			return;
		}

		// Coordinates are in scaled texture units and become 0..1 fractions, e.g. 50 on a width of
		// 200 gives 0.25. Only the bottom-left corner is written.
		_vertex[index].bl.texCoord1.x = coordinate.x / _textureSize.x;
		_vertex[index].bl.texCoord1.y = coordinate.y / _textureSize.y;

		_dirty = true;
	}

	public void setColor(uint index, Color color) {
		if (_gridIsLocked[index]) {
			return;
		}

		// Unlike handleColorChanged, the colour is stored as given, without premultiplying.
		_vertex[index].bl.color = color;
		_vertex[index].br.color = color;
		_vertex[index].tr.color = color;
		_vertex[index].tl.color = color;
		_dirty = true;
	}

	void resetVertex(uint index) {
		// The reset methods ignore locks and leave _dirty unchanged, so markAsDirty is needed
		// before lateUpdate shows the result.
		_vertex[index].bl.position = _originalVertex[index].bl.position;
		_vertex[index].br.position = _originalVertex[index].br.position;
		_vertex[index].tr.position = _originalVertex[index].tr.position;
		_vertex[index].tl.position = _originalVertex[index].tl.position;
	}

	void resetTextureCoordinate(uint index) {
		_vertex[index].bl.texCoord1 = _originalVertex[index].bl.texCoord1;
		_vertex[index].br.texCoord1 = _originalVertex[index].br.texCoord1;
		_vertex[index].tr.texCoord1 = _originalVertex[index].tr.texCoord1;
		_vertex[index].tl.texCoord1 = _originalVertex[index].tl.texCoord1;
	}

	void resetColor(uint index) {
		_vertex[index].bl.color = _originalVertex[index].bl.color;
		_vertex[index].br.color = _originalVertex[index].br.color;
		_vertex[index].tr.color = _originalVertex[index].tr.color;
		_vertex[index].tl.color = _originalVertex[index].tl.color;
	}

	void toLock(uint index) {
		// A locked cell ignores setVertex, setTextureCoordinate and setColor, but not the reset
		// methods.
		_gridIsLocked[index] = true;
	}

	void unLock(uint index) {
		_gridIsLocked[index] = false;
	}
	
	bool isLocked(uint index) {
		return _gridIsLocked[index];
	}
}
