/*
 * Renders the screen saver scene with XNA: a textured galaxy quad, a distant shell of coloured
 * point stars, the galactica model at a fixed place, and the Viper model flown by a VesselAnimator
 * and watched by a follower camera. LoadContent builds all vertex data, models, the animator and
 * the first camera. Each frame, Update checks input, advances the animator and replaces the camera
 * once the Viper is more than 1500 units away. Draw then renders everything through that camera
 * and adds a title overlay that fades in and out. As the animator's observer, changed starts a
 * random turn, roll or climb on each notification.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using com.draranor.BasicCamera;
using com.draranor.BasicAnimator;

namespace com.draranor.Viper2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class ScreenSaver : Game, com.draranor.ObserverPattern.IObserver
    {
        /// <summary>
        /// Radius of the star shell; drawStars scales the unit-length star directions by this
        /// value.
        /// </summary>
        private const float StarDistance = 1000000;

        /// <summary>
        /// Size of the stars array; drawStars passes this count as the number of points to draw.
        /// </summary>
        private const int StarsCount = 5000;

        /// <summary>
        /// These Win32 calls serve windowed runs only: LoadContent strips the preview window style
        /// and sizes the window, and Update polls whether the window is visible.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr windowHandle, int index, int newValue);

        [DllImport("user32.dll")]
        private static extern int SetWindowPos(IntPtr windowHandle, IntPtr insertAfter, int x, int y, int width, int height, int flags);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr windowHandle);

        GraphicsDeviceManager graphics;
        GraphicsDevice device;
        Effect effects;
        Camera camera;
        /// <summary>
        /// Requested window size: zero for full-screen, the host rectangle for previews, and 1024
        /// by 768 for other windowed runs.
        /// </summary>
        int width;
        int height;
        bool isPreview;
        /// <summary>
        /// alwaysShowTitle pins the title at full brightness. helpersActive draws the axis gizmo
        /// and the slow-frame warning and skips the mouse exit checks.
        /// </summary>
        bool alwaysShowTitle;
        bool helpersActive;

        /// <summary>
        /// Six thin triangles forming red, green and blue unit axes, used by drawDimensions.
        /// </summary>
        private VertexPositionColor[] dimensionsVertices;
        private VertexDeclaration dimensionsVertexDeclaration;

        /// <summary>
        /// Two triangles forming a square that carries galaxyTexture, built by
        /// createGalaxyVertices.
        /// </summary>
        private VertexPositionTexture[] galaxyVertices;
        private VertexDeclaration galaxyVertexDeclaration;
        private Texture2D galaxyTexture;

        VertexDeclaration starVertexDeclaration;
        /// <summary>
        /// Unit-length star directions with random colours, built once in LoadContent.
        /// </summary>
        VertexPositionColor[] stars;

        Model galactica;
        Model viper2;
        /// <summary>
        /// Holds the Viper's position, speed and orientation. It is also the observable whose
        /// notifications reach changed.
        /// </summary>
        VesselAnimator viper2Animator;

        SpriteFont titleFont;
        SpriteBatch titleSpriteBatch;
        /// <summary>
        /// Top-left corner of the title block, placed one twentieth of the viewport in from the
        /// left and top edges.
        /// </summary>
        Vector2 titlePosition;

        /// <summary>
        /// Mouse state captured in Initialize; in a full-screen run, any later difference ends the
        /// screen saver.
        /// </summary>
        private int originalScrollWheelValue;
        private int originalMouseX;
        private int originalMouseY;

        private FileStream log;
        /// <summary>
        /// Shared by star generation, camera placement and maneuver choice. It is created in
        /// LoadContent, so createCamera and changed must not run before that.
        /// </summary>
        private Random randomGenerator;
        
        public ScreenSaver()
            : this(false, 0, 0)
        {
            // use default width and height in newly created ScreenSaver-object
        }

        /// <summary>
        /// Full-screen mode and window size are fixed here, before the graphics device exists. A
        /// full-screen run takes its size from PreparingDeviceSettings, not from width and height.
        /// </summary>
        public ScreenSaver(bool isPreview, int width, int height)
        {
            this.width = width;
            this.height = height;
            this.isPreview = isPreview;

            graphics = new GraphicsDeviceManager(this);
            // With vertical sync off, frames are presented without waiting for the display
            // refresh.
            graphics.SynchronizeWithVerticalRetrace = false;
            graphics.IsFullScreen = !helpersActive && !this.isPreview;
            if (graphics.IsFullScreen)
            {
                graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(PreparingDeviceSettings);
            }
            else if (!this.isPreview)
            {
                // A windowed run that is not a preview gets a fixed 1024 by 768 window.
                this.width = 1024;
                this.height = 768;
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            GraphicsDevice.RenderState.MultiSampleAntiAlias = true;
            device = graphics.GraphicsDevice;

            // Baseline for the mouse-movement exit in HandleInput. It is taken before the first
            // Update, so the cursor's starting position never counts as movement.
            MouseState mouseState = Mouse.GetState();
            this.originalScrollWheelValue = mouseState.ScrollWheelValue;
            this.originalMouseX = mouseState.X;
            this.originalMouseY = mouseState.Y;

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The generator must exist before the star loop and createCamera below use it.
            this.randomGenerator = new Random();

            if (this.isPreview)
            {
                // Index -16 is GWL_STYLE; setting the style to 0 removes the caption and border,
                // so the child window fills the preview area.
                SetWindowLong(this.Window.Handle, -16, 0);
            }

            if (!graphics.IsFullScreen)
            {
                graphics.PreferredBackBufferWidth = this.width;
                graphics.PreferredBackBufferHeight = this.height;
                // 0x40 is SWP_SHOWWINDOW: the window is shown at the parent's top-left corner at
                // the requested size.
                SetWindowPos(this.Window.Handle, IntPtr.Zero, 0, 0, this.width, this.height, 0x40);
            }

            Content.RootDirectory = "Viper2Content";

            effects = Content.Load<Effect>("effects");

            titleSpriteBatch = new SpriteBatch(GraphicsDevice);
            titleFont = Content.Load<SpriteFont>("TitleFont");
            // Integer division: a 1920 by 1080 viewport puts the title at (96, 54).
            this.titlePosition = new Vector2(graphics.GraphicsDevice.Viewport.Width / 20, graphics.GraphicsDevice.Viewport.Height / 20);

            this.dimensionsVertices = createDimensionsVertices();

            this.galaxyTexture = Content.Load<Texture2D>("Galaxy");
            this.galaxyVertices = createGalaxyVertices();

            starVertexDeclaration = new VertexDeclaration(device, VertexPositionColor.VertexElements);
            stars = new VertexPositionColor[StarsCount];
            for (int i = 0; i < StarsCount; i++)
            {
                // Each star gets a random unit direction and a random tint from the shared
                // generator.
                stars[i] = new VertexPositionColor(createStarPosition(randomGenerator), createStarColor(randomGenerator));
            }

            galactica = Content.Load<Model>(@"BattlestarGalactica\battlestargalactica");
            viper2 = Content.Load<Model>(@"Viper2\viper2");

            // The Viper gets its initial speed and an opening half turn. attach registers this
            // object so that changed receives the animator's notifications.
            viper2Animator = new VesselAnimator(viper2, 0.1f, Vector3.Zero, Vector3.UnitY);
            viper2Animator.setBarycenterOffset(new Vector3(0f, 20f, 100f));
            viper2Animator.setSpeed(0f, 0, 8f);
            viper2Animator.turn((float)Math.PI, VesselAnimator.TurnSpeedMedium);
            viper2Animator.attach(this);

            // The camera is created last because it reads the animator's position, speed and
            // orientation.
            camera = createCamera(viper2Animator);
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // A preview exits once its host hides the window.
            if (this.isPreview && !IsWindowVisible(this.Window.Handle))
            {
                this.Exit();
            }

            this.HandleInput();

            // The animator moves first, so the distance check below and the camera update both use
            // the Viper's new position.
            viper2Animator.update();

            // Create another camera targeting the Viper if too far away.
            if (Vector3.Distance(viper2Animator.getPosition(), camera.getPosition()) > 1500f)
            {
                // A fresh camera is placed at a random offset near the Viper, replacing the one it
                // has flown away from.
                camera = createCamera(viper2Animator);
            }

            camera.update();

            base.Update(gameTime);
        }


        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Galaxy and stars are drawn first as background, then both models, then the title
            // overlay on top. With culling off, single-sided geometry such as the galaxy quad
            // stays visible from behind.
            GraphicsDevice.Clear(Color.Black);
            device.RenderState.CullMode = CullMode.None;

            this.drawGalaxy();
            this.drawStars();
            this.drawModel(viper2Animator.getModel(), viper2Animator.getTransformation());
            // The galactica is turned a quarter turn about Y, scaled tenfold and placed at (5000,
            // 0, -10000), and it stays there every frame.
            this.drawModel(this.galactica, Matrix.CreateRotationY(-MathHelper.PiOver2) * Matrix.CreateScale(10f) * Matrix.CreateTranslation(5000, 0, -10000));
            this.drawTitle(gameTime, 5);

            if (helpersActive)
            {
                drawDimensions(new Vector3(0, 0, 0), 100);
                this.drawWarningIfSlow(gameTime);
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Ends a full-screen run on any key, mouse button, scroll or cursor movement. A preview
        /// ignores input.
        /// </summary>
        private void HandleInput()
        {
            // Allows the game to exit
            GamePadState gamePadState = GamePad.GetState(PlayerIndex.One);
            KeyboardState keyboardState = Keyboard.GetState();
            MouseState mouseState = Mouse.GetState();

            // The key check comes before the helpers check, so a key still exits when helpers are
            // active.
            if (!this.isPreview && keyboardState.GetPressedKeys().Length > 0)
            {
                this.Exit();
            }

            if (this.isPreview)
            {
                return;
            }

            if (this.helpersActive)
            {
                return;
            }

            if (mouseState.LeftButton == ButtonState.Pressed || mouseState.MiddleButton == ButtonState.Pressed || mouseState.RightButton == ButtonState.Pressed || mouseState.XButton1 == ButtonState.Pressed || mouseState.XButton2 == ButtonState.Pressed)
            {
                this.Exit();
            }

            // Movement is measured against the Initialize baseline, so even a one-pixel nudge or a
            // single wheel notch exits.
            if (mouseState.ScrollWheelValue != this.originalScrollWheelValue || mouseState.X != this.originalMouseX || mouseState.Y != this.originalMouseY)
            {
                this.Exit();
            }
        }

        /// <summary>
        /// The back buffer takes the desktop's current format and resolution, so going full-screen
        /// does not change the display mode.
        /// </summary>
        private void PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs @event)
        {
            PresentationParameters parameters = @event.GraphicsDeviceInformation.PresentationParameters;
            DisplayMode displayMode = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;

            parameters.BackBufferFormat = displayMode.Format;
            parameters.BackBufferWidth = displayMode.Width;
            parameters.BackBufferHeight = displayMode.Height;
        }

        /// <summary>
        /// Picks one of three maneuvers at random: axis 0 to 2, speed 1 to 3, and a signed count of
        /// quarter turns of 1 or 2. For example, axis 1, speed 2 and count -2 call roll(-π, 0.75).
        /// </summary>
        public void changed(ObserverPattern.IObservable observable, Object animation)
        {
            int axis = this.randomGenerator.Next(3);
            int speed = this.randomGenerator.Next(3) + 1;
            // Next(1, 3) yields 1 or 2, and the coin flip below makes it negative half the time.
            int randomDegree = this.randomGenerator.Next(1, 3);
            if (this.randomGenerator.Next(2) == 1)
            {
                randomDegree *= -1;
            }

            if (axis == 0)
            {
                // The turn amount is negated relative to roll and climb. The rate grows with
                // speed: 0.01, 0.02 or 0.03.
                viper2Animator.turn(-MathHelper.PiOver2 * randomDegree, 0.01f * speed);
            }
            else if (axis == 1)
            {
                // This rate falls as speed rises: 1.0 for speed 1, 0.75 for speed 2 and about
                // 0.667 for speed 3.
                viper2Animator.roll(MathHelper.PiOver2 * randomDegree, 0.5f / speed + 0.5f);
            }
            else if (axis == 2)
            {
                viper2Animator.climb(MathHelper.PiOver2 * randomDegree, 0.1f * speed);
            }
            else
            {
                Console.WriteLine("Invalid random value");
            }
        }

        /// <summary>
        /// The camera position starts from the Viper's position plus a random offset: x in [-80,
        /// 20), y in (-50, 0] and z in [0, 70). It is then pushed 100 times the Viper's speed
        /// vector along its current orientation, so the camera waits ahead on the flight path.
        /// Drift components each lie in [0, 1).
        /// </summary>
        private Camera createCamera(VesselAnimator animator)
        {
            Vector3 cameraPosition = animator.getPosition() + new Vector3((float)this.randomGenerator.NextDouble() * 100 - 80, (float)this.randomGenerator.NextDouble() * (-50), (float)this.randomGenerator.NextDouble() * 70);
            cameraPosition += 100 * Vector3.Transform(animator.getSpeed(), Matrix.CreateFromYawPitchRoll(animator.getYaw(), animator.getPitch(), animator.getRoll()));
            Vector3 cameraDrift = new Vector3((float)this.randomGenerator.NextDouble(), (float)this.randomGenerator.NextDouble(), (float)this.randomGenerator.NextDouble());
            return new MovingFollowerCamera(this.graphics, 45f, 10f, 1500000f, cameraPosition, cameraDrift, animator, Vector3.Up);
        }

        /// <summary>
        /// Each axis gets two triangles of width 0.01 lying in perpendicular planes, so at least
        /// one is visible from any angle. Colours run from dark at the origin to light at the tip.
        /// </summary>
        private VertexPositionColor[] createDimensionsVertices()
        {
            VertexPositionColor[] vertices = new VertexPositionColor[18];
            vertices[0].Position = new Vector3(0, 0, 0);
            vertices[0].Color = Color.Red;

            vertices[1].Position = new Vector3(1, 0, 0);
            vertices[1].Color = Color.Orange;

            vertices[2].Position = new Vector3(0, 0.01f, 0);
            vertices[2].Color = Color.Red;


            vertices[3].Position = new Vector3(0, 0, 0);
            vertices[3].Color = Color.Red;

            vertices[4].Position = new Vector3(1, 0, 0);
            vertices[4].Color = Color.Orange;

            vertices[5].Position = new Vector3(0, 0, 0.01f);
            vertices[5].Color = Color.Red;


            vertices[6].Position = new Vector3(0, 0, 0);
            vertices[6].Color = Color.Green;

            vertices[7].Position = new Vector3(0, 1, 0);
            vertices[7].Color = Color.LightGreen;

            vertices[8].Position = new Vector3(0, 0, 0.01f);
            vertices[8].Color = Color.Green;


            vertices[9].Position = new Vector3(0, 0, 0);
            vertices[9].Color = Color.Green;

            vertices[10].Position = new Vector3(0, 1, 0);
            vertices[10].Color = Color.LightGreen;

            vertices[11].Position = new Vector3(0.01f, 0, 0);
            vertices[11].Color = Color.Green;


            vertices[12].Position = new Vector3(0, 0, 0);
            vertices[12].Color = Color.Blue;

            vertices[13].Position = new Vector3(0, 0, 1);
            vertices[13].Color = Color.LightBlue;

            vertices[14].Position = new Vector3(0.01f, 0, 0);
            vertices[14].Color = Color.Blue;


            vertices[15].Position = new Vector3(0, 0, 0);
            vertices[15].Color = Color.Blue;

            vertices[16].Position = new Vector3(0, 0, 1);
            vertices[16].Color = Color.LightBlue;

            vertices[17].Position = new Vector3(0, 0.01f, 0);
            vertices[17].Color = Color.Blue;


            // Building the declaration needs the device, so this method must run after Initialize
            // has set device.
            dimensionsVertexDeclaration = new VertexDeclaration(device, VertexPositionColor.VertexElements);
            return vertices;
        }

        /// <summary>
        /// Two triangles make a 20 by 20 square centred on the origin in the XY plane. Texture
        /// (0,0) maps to the top-left corner (-10, 10) and (1,1) to the bottom-right corner (10,
        /// -10).
        /// </summary>
        private VertexPositionTexture[] createGalaxyVertices()
        {
            VertexPositionTexture[] vertices = new VertexPositionTexture[6];
            vertices[0].Position = new Vector3(-10, 10, 0);
            vertices[0].TextureCoordinate.X = 0.0f;
            vertices[0].TextureCoordinate.Y = 0.0f;


            vertices[1].Position = new Vector3(10, -10, 0);
            vertices[1].TextureCoordinate.X = 1.0f;
            vertices[1].TextureCoordinate.Y = 1.0f;

            vertices[2].Position = new Vector3(-10, -10, 0);
            vertices[2].TextureCoordinate.X = 0.0f;
            vertices[2].TextureCoordinate.Y = 1.0f;


            vertices[3].Position = new Vector3(10, -10, 0);
            vertices[3].TextureCoordinate.X = 1.0f;
            vertices[3].TextureCoordinate.Y = 1.0f;

            vertices[4].Position = new Vector3(-10, 10, 0);
            vertices[4].TextureCoordinate.X = 0.0f;
            vertices[4].TextureCoordinate.Y = 0.0f;


            vertices[5].Position = new Vector3(10, 10, 0);
            vertices[5].TextureCoordinate.X = 1.0f;
            vertices[5].TextureCoordinate.Y = 0.0f;


            galaxyVertexDeclaration = new VertexDeclaration(device, VertexPositionTexture.VertexElements);
            return vertices;
        }

        private Color createStarColor(Random random)
        {
            // The brightness factor lies in [0.5, 1) and scales all three channels at the end.
            float brightness = (float)(random.NextDouble() * 0.5 + 0.5);

            float red;
            float green;
            float blue;

            float colorRandom = (float)random.NextDouble();
            // Half the stars are white, 20% bluish, 15% with dimmed green and blue, and 15% with
            // dimmed blue only. For example, colorRandom 0.6 with brightness 0.8 gives red and
            // green 0.8×0.8=0.64 and blue 0.8.
            if (colorRandom < 0.5f)
            {
                red = 1f;
                green = 1f;
                blue = 1f;
            }
            else if (colorRandom < 0.70f)
            {
                red = 0.5f + 0.5f * colorRandom;
                green = 0.5f + 0.5f * colorRandom;
                blue = 1f;
            }
            else if (colorRandom < 0.85f)
            {
                red = 1.0f;
                green = 0.5f + 0.5f * colorRandom;
                blue = 0.5f + 0.5f * colorRandom;
            }
            else
            {
                red = 1.0f;
                green = 1.0f;
                blue = 0.5f + 0.5f * colorRandom;
            }

            return new Color(red * brightness, green * brightness, blue * brightness);
        }

        /// <summary>
        /// x = cos a·cos b, y = sin b and z = sin a·cos b, which always gives unit length, because
        /// cos²a·cos²b + sin²a·cos²b + sin²b = 1.
        /// </summary>
        private Vector3 createStarPosition(Random random)
        {
            double randomLatitude = random.NextDouble();
            double randomLongitude = random.NextDouble();
            double latitudeNS = Math.Cos(randomLatitude * Math.PI * 2);
            double latitudeWE = Math.Sin(randomLatitude * Math.PI * 2);

            double longitudeWE = Math.Cos(randomLongitude * Math.PI * 2);
            double longitudeBU = Math.Sin(randomLongitude * Math.PI * 2);

            return new Vector3((float)(latitudeNS * longitudeWE), (float)longitudeBU, (float)(latitudeWE * longitudeWE));
        }

        /// <summary>
        /// Scales RGB by brightness and sets alpha to 255 times brightness. Brightness must stay
        /// within 0 to 1, because larger products do not fit a byte. For example, LightGray (211)
        /// at 0.5 gives channels 105 and alpha 127.
        /// </summary>
        private Color dimColor(Color color, float brightness)
        {
            Color dimmedColor = new Color();
            dimmedColor.R = (byte)(color.R * brightness);
            dimmedColor.G = (byte)(color.G * brightness);
            dimmedColor.B = (byte)(color.B * brightness);
            dimmedColor.A = (byte)(255 * brightness);
            return dimmedColor;
        }

        /// <summary>
        /// Draws the unit axes scaled by scale and moved to position, so scale 100 gives 100-unit
        /// axes.
        /// </summary>
        private void drawDimensions(Vector3 position, float scale)
        {
            effects.CurrentTechnique = effects.Techniques["Colored"];

            Matrix worldMatrix = Matrix.CreateScale(scale) * Matrix.CreateTranslation(position);

            effects.Parameters["xWorld"].SetValue(worldMatrix);
            effects.Parameters["xView"].SetValue(this.camera.getViewMatrix());
            effects.Parameters["xProjection"].SetValue(this.camera.getProjectionMatrix());

            effects.Begin();
            foreach (EffectPass pass in effects.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.VertexDeclaration = dimensionsVertexDeclaration;
                // 18 vertices divided by 3 gives 6 triangles.
                device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, this.dimensionsVertices, 0, this.dimensionsVertices.Length / 3);
                pass.End();
            }
            effects.End();
        }

        private void drawGalaxy()
        {
            effects.CurrentTechnique = effects.Techniques["Textured"];
            // XNA applies these matrices left to right: the quad is scaled to 40000 by 40000,
            // moved, and then rotated 4 radians about the world Y axis. The rotation therefore
            // swings the quad's position around the origin, not just its facing.
            Matrix worldMatrix = Matrix.CreateScale(2000) * Matrix.CreateTranslation(5000, 100000, -310000) * Matrix.CreateRotationY(4);
            effects.Parameters["xWorld"].SetValue(worldMatrix);
            effects.Parameters["xView"].SetValue(this.camera.getViewMatrix());
            effects.Parameters["xProjection"].SetValue(this.camera.getProjectionMatrix());
            effects.Parameters["xTexture"].SetValue(this.galaxyTexture);

            effects.Begin();
            foreach (EffectPass pass in effects.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.VertexDeclaration = this.galaxyVertexDeclaration;
                device.DrawUserPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, this.galaxyVertices, 0, this.galaxyVertices.Length / 3);
                pass.End();
            }
            effects.End();
        }

        private void drawModel(Model model, Matrix worldMatrix)
        {
            Matrix[] boneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(boneTransforms);

            // These additive blend factors take effect only in the second drawMeshes pass, which
            // turns alpha blending on.
            this.graphics.GraphicsDevice.RenderState.SourceBlend = Blend.One;
            this.graphics.GraphicsDevice.RenderState.DestinationBlend = Blend.One;
            this.graphics.GraphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
            // Opaque meshes are drawn first, then meshes whose names end in "Glass" are added on
            // top, so the glass brightens whatever hull is behind it.
            this.drawMeshes(model, worldMatrix, boneTransforms, false, "Glass");
            this.drawMeshes(model, worldMatrix, boneTransforms, true, "Glass");

        }

        private void drawMeshes(Model model, Matrix worldMatrix, Matrix[] boneTransforms, bool alphaBlend, string ignoredMeshes)
        {
            // The blend flag is set on the device before any mesh is drawn, so it applies to every
            // mesh in this pass.
            this.graphics.GraphicsDevice.RenderState.AlphaBlendEnable = alphaBlend;

            foreach (ModelMesh mesh in model.Meshes)
            {
                // Selects meshes by name suffix: the blended pass takes only names ending in
                // ignoredMeshes and the opaque pass takes all others. Across the two calls in
                // drawModel, each mesh is drawn exactly once.
                if ((alphaBlend && mesh.Name.EndsWith(ignoredMeshes)) || (!alphaBlend && !mesh.Name.EndsWith(ignoredMeshes)))
                {
                    // The typed foreach casts each effect, so every mesh effect in the model must
                    // be a BasicEffect, or an InvalidCastException is thrown.
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // The bone's absolute transform comes first, so each mesh keeps its
                        // placement within the model before the world matrix moves the whole
                        // model.
                        effect.World = boneTransforms[mesh.ParentBone.Index] * worldMatrix;
                        effect.View = this.camera.getViewMatrix();
                        effect.Projection = this.camera.getProjectionMatrix();
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                        effect.FogEnabled = false;

                    }
                    mesh.Draw();
                }
            }
        }
        private void drawStars()
        {

            effects.CurrentTechnique = effects.Techniques["Colored"];
            effects.Parameters["xView"].SetValue(this.camera.getViewMatrix());
            effects.Parameters["xProjection"].SetValue(this.camera.getProjectionMatrix());

            // Scale alone places the stars on a sphere of radius StarDistance around the world
            // origin, not around the camera.
            Matrix worldMatrix = Matrix.CreateScale(StarDistance);
            effects.Parameters["xWorld"].SetValue(worldMatrix);

            effects.Begin();
            foreach (EffectPass pass in effects.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.VertexDeclaration = this.starVertexDeclaration;
                // With PointList, the primitive count equals the vertex count, so all 5000 stars
                // are drawn.
                this.GraphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.PointList, this.stars, 0, StarsCount);
                pass.End();
            }
            effects.End();
        }

        /// <summary>
        /// Helper draws text with a soft drop shadow of differing intensity.
        /// </summary>
        public void drawTextWithShadow(string text, Vector2 origin, Vector2 position, float scale, bool highlighted, float brightness)
        {
            // The shadow is drawn at position and the text one pixel up and left of it. In
            // Immediate mode the text lands on top, leaving the shadow showing at the lower right.
            Color shadow = dimColor(Color.MidnightBlue, brightness);
            titleSpriteBatch.DrawString(titleFont, text, position, shadow, 0f, origin, scale, SpriteEffects.None, 0.5f);

            // Title and subtitle use the lighter colour; credit lines pass false and get the
            // darker one.
            Color textColor = (highlighted) ? Color.LightGray : Color.SlateGray;
            textColor = dimColor(textColor, brightness);
            position.X -= 1;
            position.Y -= 1;
            titleSpriteBatch.DrawString(titleFont, text, position, textColor, 0f, origin, scale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// The title shows in every minute whose value is divisible by minutes. It fades in over
        /// seconds 10 to 15, stays full through second 25 and fades out by second 30.
        /// </summary>
        private void drawTitle(GameTime gameTime, int minutes)
        {
            TimeSpan timeSpan;
            if (this.alwaysShowTitle)
            {
                // A fixed time of minutes:20 falls inside the full-brightness window, so the title
                // stays on.
                timeSpan = new TimeSpan(0, minutes, 20);
            }
            else
            {
                timeSpan = gameTime.TotalGameTime;
            }

            // TimeSpan.Minutes is the 0 to 59 part, so with 5 the title appears at minutes 0, 5,
            // 10 and so on of each hour, including the first minute of the run.
            if (timeSpan.Minutes % minutes == 0)
            {
                int milliseconds = timeSpan.Seconds * 1000 + timeSpan.Milliseconds;

                if (timeSpan.Seconds >= 10 && timeSpan.Seconds < 15)
                {
                    // At 5:12.5, milliseconds is 12500, which gives a brightness of
                    // (12500-10000)/5000 = 0.5.
                    this.drawTitle(titlePosition, (milliseconds - 10000) / 5000f); 
                }
                else if (timeSpan.Seconds >= 15 && timeSpan.Seconds < 25)
                {
                    this.drawTitle(titlePosition, 1f);
                }
                else if (timeSpan.Seconds >= 25 && timeSpan.Seconds < 30)
                {
                    this.drawTitle(titlePosition, 1f - (milliseconds - 25000) / 5000f);
                }
            }
        }

        private void drawTitle(Vector2 titlePosition, float brightness)
        {
            // SaveState restores the device render state at End, so the 3D drawing in the next
            // frame keeps its own settings.
            titleSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            this.drawTextWithShadow(Program.Title, Vector2.Zero, this.titlePosition, 1.5f, true, brightness);

            Vector2 textPosition;
            textPosition.X = titlePosition.X;
            // The subtitle sits 42 pixels below the title. The credit lines start 150 pixels to
            // the right and 7 pixels down, spaced 15 pixels apart.
            textPosition.Y = titlePosition.Y + 42;
            this.drawTextWithShadow(Program.Subtitle, Vector2.Zero, textPosition, 0.87f, true, brightness);


            textPosition.X = titlePosition.X + 150;
            textPosition.Y = titlePosition.Y + 7;
            this.drawTextWithShadow(Program.CreditsLine1, Vector2.Zero, textPosition, 0.48f, false, brightness);

            textPosition.X = titlePosition.X + 150;
            textPosition.Y = titlePosition.Y + 7 + 15;
            this.drawTextWithShadow(Program.CreditsLine2, Vector2.Zero, textPosition, 0.48f, false, brightness);

            textPosition.X = titlePosition.X + 150;
            textPosition.Y = titlePosition.Y + 7 + 30;
            this.drawTextWithShadow(Program.CreditsLine3, Vector2.Zero, textPosition, 0.48f, false, brightness);

            textPosition.X = titlePosition.X + 150;
            textPosition.Y = titlePosition.Y + 7 + 45;
            this.drawTextWithShadow(Program.CreditsLine4, Vector2.Zero, textPosition, 0.48f, false, brightness);

            titleSpriteBatch.End();
        }

        private void drawWarningIfSlow(GameTime gameTime)
        {
            if (gameTime.IsRunningSlowly)
            {
                string frameRate;
                TimeSpan timeSpan = gameTime.ElapsedRealTime;
                // A nonzero Seconds part means the frame took at least one second, which is shown
                // as "< 1".
                if (timeSpan.Seconds > 0)
                {
                    frameRate = "< 1";
                }
                else
                {
                    // A frame of 40 ms gives 1000/40 = 25; a frame of 30 ms gives 33.3.
                    frameRate = Math.Round((double)1000 / gameTime.ElapsedRealTime.Milliseconds, 1).ToString();
                }

                titleSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
                titleSpriteBatch.DrawString(titleFont, "Low frame rate: " + frameRate + "f/s!", Vector2.Zero, Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.0f);
                titleSpriteBatch.End();
            }
        }

    }
}
