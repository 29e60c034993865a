// A stand-in for XNA 3.1's renderer: it takes the saver's drawing calls and draws nothing, but for
// Clear(), which paints the window. Effects and models hold what their content files declare.
namespace Microsoft.Xna.Framework.Graphics {

	using System.Collections.Generic;
	using System.Windows.Forms;

	public enum Blend { One }
	public enum BlendFunction { Add }
	public enum CullMode { None }
	public enum PrimitiveType { PointList, TriangleList }
	public enum SaveStateMode { SaveState }
	public enum SpriteBlendMode { AlphaBlend }
	public enum SpriteEffects { None }
	public enum SpriteSortMode { Immediate }
	public enum SurfaceFormat { Color }

	public class DisplayMode {
		public SurfaceFormat Format { get; internal set; }
		public int Width { get; internal set; }
		public int Height { get; internal set; }
	}

	public class GraphicsAdapter {
		public static readonly GraphicsAdapter DefaultAdapter = new GraphicsAdapter();

		/// <summary>
		/// The primary screen's real size.
		/// </summary>
		public DisplayMode CurrentDisplayMode {
			get {
				System.Drawing.Rectangle bounds = Screen.PrimaryScreen.Bounds;
				return new DisplayMode { Format = SurfaceFormat.Color, Width = bounds.Width, Height = bounds.Height };
			}
		}
	}

	public class PresentationParameters {
		public SurfaceFormat BackBufferFormat { get; set; }
		public int BackBufferWidth { get; set; }
		public int BackBufferHeight { get; set; }
	}

	public struct Viewport {
		public int Width { get; internal set; }
		public int Height { get; internal set; }
	}

	public class RenderState {
		public bool AlphaBlendEnable { get; set; }
		public BlendFunction BlendFunction { get; set; }
		public CullMode CullMode { get; set; }
		public Blend DestinationBlend { get; set; }
		public bool MultiSampleAntiAlias { get; set; }
		public Blend SourceBlend { get; set; }
	}

	public class GraphicsDevice {
		private readonly Control window;

		internal GraphicsDevice(Control window, int backBufferWidth, int backBufferHeight) {
			this.window = window;
			Viewport = new Viewport { Width = backBufferWidth, Height = backBufferHeight };
			RenderState = new RenderState();
		}

		public RenderState RenderState { get; private set; }
		public VertexDeclaration VertexDeclaration { get; set; }
		public Viewport Viewport { get; private set; }

		public void Clear(Color color) {
			window.BackColor = color.ToDrawing();
		}

		public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct {
		}
	}

	public struct VertexElement {
	}

	public class VertexDeclaration {
		public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) {
		}
	}

	public struct VertexPositionColor {
		public static readonly VertexElement[] VertexElements = new VertexElement[2];

		public Vector3 Position;
		public Color Color;

		public VertexPositionColor(Vector3 position, Color color) {
			Position = position;
			Color = color;
		}
	}

	public struct VertexPositionTexture {
		public static readonly VertexElement[] VertexElements = new VertexElement[2];

		public Vector3 Position;
		public Vector2 TextureCoordinate;
	}

	public class Texture2D {
		internal Texture2D() {
		}
	}

	public class SpriteFont {
		internal SpriteFont() {
		}
	}

	public class SpriteBatch {
		public SpriteBatch(GraphicsDevice graphicsDevice) {
		}

		public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) {
		}

		public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) {
		}

		public void End() {
		}
	}

	public class EffectParameter {
		public void SetValue(Matrix value) {
		}

		public void SetValue(Texture2D value) {
		}
	}

	public class EffectPass {
		public void Begin() {
		}

		public void End() {
		}
	}

	public class EffectTechnique {
		internal EffectTechnique() {
			Passes = new List<EffectPass>();
		}

		public List<EffectPass> Passes { get; private set; }
	}

	public class Effect {
		internal Effect() {
			Techniques = new Dictionary<string, EffectTechnique>();
			Parameters = new Dictionary<string, EffectParameter>();
		}

		public EffectTechnique CurrentTechnique { get; set; }
		public Dictionary<string, EffectTechnique> Techniques { get; private set; }
		public Dictionary<string, EffectParameter> Parameters { get; private set; }

		public void Begin() {
		}

		public void End() {
		}
	}

	public class BasicEffect : Effect {
		public Matrix World { get; set; }
		public Matrix View { get; set; }
		public Matrix Projection { get; set; }
		public bool FogEnabled { get; set; }
		public bool PreferPerPixelLighting { get; set; }

		public void EnableDefaultLighting() {
		}
	}

	public class ModelBone {
		public int Index { get; internal set; }
	}

	public class ModelMesh {
		internal ModelMesh(string name, ModelBone parentBone) {
			Name = name;
			ParentBone = parentBone;
			Effects = new List<BasicEffect> { new BasicEffect() };
		}

		public string Name { get; private set; }
		public ModelBone ParentBone { get; private set; }
		public List<BasicEffect> Effects { get; private set; }

		public void Draw() {
		}
	}

	/// <summary>
	/// One root bone, which every mesh has as its parent.
	/// </summary>
	public class Model {
		internal Model() {
			Bones = new List<ModelBone> { new ModelBone() };
			Meshes = new List<ModelMesh>();
		}

		public List<ModelBone> Bones { get; private set; }
		public List<ModelMesh> Meshes { get; private set; }

		public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms) {
			for (int i = 0; i < Bones.Count; i++) {
				destinationBoneTransforms[i] = Matrix.Identity;
			}
		}
	}
}
