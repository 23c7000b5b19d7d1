/*
 * A level platform built from a sprite that can follow a path of nodes, orbit its saved location,
 * blink on and off on a timer, or break after hits. Update runs each frame: it refreshes tint and
 * on/off state and adds the platform to Game1.lstActivePlats while its sprite is active. It then
 * works out this frame's displacement v2Change and passes it to MoveSprites, so attached sprites
 * and enemies of the same group ride along. When the sprite goes inactive, ResetLoc puts
 * everything back at LocSave, while OnAction counts down to activation and ResetPlat can undo it.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ChesterClean;
using System;

namespace ChesterClean
{
    public class Platform
    {
        /// <summary>
        /// Drawing offset only; OnAction sets Y to 5 so the platform appears pressed down, and
        /// ResetPlat returns it to 0.
        /// </summary>
        private Vector2 v2DrawOffset = Vector2.Zero;

        private List<Vector2> lstNodes = new List<Vector2>();
        /// <summary>
        /// Index of the node currently targeted; it is advanced before first use, so node 0 is
        /// reached only when the path loops.
        /// </summary>
        private int iCurrentNode = 0;

        /// <summary>
        /// iGroup ties the platform to enemies whose PlatformOn equals it; iSolid is the platform
        /// kind that picks layer, scrolling and draw colours.
        /// </summary>
        public int iGroup, iSolid;

        string strGroundType = "";
        public string GroundType
        {
          get { return strGroundType; }
          set { strGroundType = value; }
        }

        private Sprite spImage;
        public Sprite Image
        {
            get { return spImage; }
            set { spImage = value; }
        }

        int iNodesVisited = 0;

        /// <summary>
        /// v2LocSave is the start position, the orbit centre and the place ResetLoc returns to;
        /// v2Target is the point being moved towards, starting at v2LocSave.
        /// </summary>
        private Vector2 v2LocSave, v2Target;

        /// <summary>
        /// Displacement of the platform during the current frame, applied to attached sprites and
        /// enemies by MoveSprites.
        /// </summary>
        public Vector2 v2Change;

        private Vector2 v2Slide = new Vector2(0, 0);// How far to iSlide below the platform
        public Vector2 Slide
        {
          get { return v2Slide; }
          set { v2Slide = value; }
        }

        public Vector2 LocSave
        {
          get { return v2LocSave; }
          set { v2LocSave = value; }
        }

        private float fSlip = 5; // How fast to move off the edge of the platform
        /// <summary>
        /// Last straight-line step, already cut to whole pixels.
        /// </summary>
        public Vector2 v2Movement = Vector2.Zero;

        public float Slip
        {
          get { return fSlip; }
          set { fSlip = value; }
        }

        private List<Sprite> lstSprites = new List<Sprite>();
        public List<Sprite> Sprites
        {
          get { return lstSprites; }
          set { lstSprites = value; }
        }

        private List<Enemy> lstEnemies = new List<Enemy>();
        public List<Enemy> Enemies
        {
          get { return lstEnemies; }
          set { lstEnemies = value; }
        }

        private float fSpeed = 1;
        public float Speed
        {
          get { return fSpeed; }
          set { fSpeed = value; }
        }

        public int Group
        {
            get { return iGroup; }
        }

        public Vector2 Location
        {
            get { return Image.Location; }
            set { Image.Location = value; }
        }

        public Vector2 Size
        {
            get { return new Vector2(Image.FrameWidth, Image.FrameHeight); }
        }

        public int Solid
        {
          get { return iSolid; } //1 = solid, 0 = platform 'free'(can jump through sides), 5 = spike*
        }

        private bool bLoopPath = true; // Loop back to starting node when done
        public bool LoopPath
        {
          get { return bLoopPath; }
          set { bLoopPath = value; }
        }

        private bool bMovingTowardsTarget = true;
        private bool bDestroyable = false;

        private bool bActivated = false,
                     bActivatedSave = false, // Saved activation status
                     bDeactivate = false, // Set to deactivate after player leaves 
                     bDestroyed = false;

        /// <summary>
        /// OnAction calls still needed before activation; the Save copy restores it in ResetLoc.
        /// </summary>
        private int iActivateDelay = 25, 
                    iActivateDelaySave = 25, //Saved activation delay
                    iLife = 1,
                    iStartLife = 1;

        private bool bOn = true, // Used for timed appearing platforms
                     bVanishing = false;

        private float fOnTime = 1.5f, // Amount of time platform stays on
                      fOffTime = 3, // Amount of time platform stays off
                      fTimeOffset = 0; // Use to offset each platform (change to prevent all platforms in overlapping areas from appearing in sync)
        /// <summary>
        /// Whole second at which the platform last appeared, truncated from game time.
        /// </summary>
        private int iOnAt; // Used to calculate when platform turns off

        private bool bOrbiting = false;
        /// <summary>
        /// iCurrentOrbit indexes Global.lstOrbits and wraps within 0 to 336; iOrbitRadius scales
        /// the offset read there.
        /// </summary>
        private int iOrbitRadius = 50,
                    iOrbitCounter = 0,
                    iCurrentOrbit = 0;

        public Platform(Sprite spSprite, int frameLast, int solid, int group, float speed, Vector2 slide, float slip, float timeOffset, int life, int radius, bool vanish, bool destroyable, bool orbiting, bool active, bool deactivate, int activeDelay, bool loop)
        {
            spSprite.FrameLast = frameLast;
            v2LocSave = spSprite.Location;
            v2Target = v2LocSave;
            iSolid = solid;
            iGroup = group;
            fSpeed = speed;
            v2Slide = slide;
            fSlip = slip;

          // Makes platform appear and vanish in pattern
            fTimeOffset = timeOffset;

            iStartLife = life;
            // Stored one below the given life. With hits of power 1, a life of 3 breaks on the
            // second hit, and lives of 1 or 2 both break on the first.
            iLife = iStartLife - 1;
            iOrbitRadius = radius;

            bVanishing = vanish;
            bDestroyable = destroyable;
            bOrbiting = orbiting;
            bActivated = active;
            bActivatedSave = active;
            bDeactivate = deactivate;
            iActivateDelay = activeDelay;
            iActivateDelaySave = activeDelay;
            bLoopPath = loop;

            spImage = spSprite;
            spImage.Origin = Vector2.Zero;
            spImage.CenterCol = false;
            spImage.Origin = new Vector2(0, 15);
            spImage.Shade = false;
            spImage.ActiveDist = 1.5f;
            spImage.Collide = true;

            if(iSolid == 1)
              spImage.Layer = 0.0035f;

            if (iSolid == 1 || iSolid == 7)
                spImage.StaticScroll = true;
        }

        /// <summary>
        /// Nodes are appended in order. The platform starts at LocSave and heads to node 1 first,
        /// so with nodes A, B, C it visits B and C and, when looping, A next.
        /// </summary>
        public void AddPathNode(Vector2 node)
        {
            lstNodes.Add(node);
        }

        public List<Vector2> Nodes
        {
            get { return lstNodes; }
        }

        public bool Destroyable
        {
            get { return bDestroyable; }
            set { bDestroyable = value; }
        }

        public bool Activated
        {
            get { return bActivated; }
            set { bActivated = value; }
        }

        public bool ActivatedSave
        {
          get { return bActivatedSave; }
          set { bActivatedSave = value; }
        }

        public bool Deactivate
        {
          get { return bDeactivate; }
          set { bDeactivate = value; }
        }

        public int ActivateDelay
        {
            get { return iActivateDelay; }
            set { iActivateDelay = value; }
        }

        public int ActivateDelaySave
        {
          get { return iActivateDelaySave; }
          set { iActivateDelaySave = value; }
        }

        // -- For Destroyable Platforms
        public int Life
        {
          get { return iLife; }
          set { iLife = value; }
        }

        public int StartLife
        {
          get { return iStartLife; }
          set { iStartLife = value; }
        }

        public bool On
        {
            get { return bOn; }
            set { bOn = value; }
        }

        public bool Vanishing
        {
            get { return bVanishing; }
            set { bVanishing = value; }
        }

        public float TimeOffset
        {
            get { return fTimeOffset; }
            set { fTimeOffset = value; }
        }

        public float OnTime
        {
            get { return fOnTime; }
            set { fOnTime = value; }
        }

        public int OnAt
        {
            get { return iOnAt; }
            set { iOnAt = value; }
        }

        public float OffTime
        {
            get { return fOffTime; }
            set { fOffTime = value; }
        }

        public bool Orbiting
        {
            get { return bOrbiting; }
            set { bOrbiting = value; }
        }

        public int OrbitRadius
        {
            get { return iOrbitRadius; }
            set { iOrbitRadius = value; }
        }

        public Vector2 Movement()
        {
            return Image.Location;
        }

        /// <summary>
        /// Each call counts the delay down by one, and activation comes on the call after it
        /// reaches 0: a delay of 25 activates on the 26th call.
        /// </summary>
        public virtual void OnAction()
        {
            if (iActivateDelay == 0)
            {
                bActivated = true;
            }
            else
                iActivateDelay--;

            v2DrawOffset.Y = 5;
        }

        /// <summary>
        /// Only destroyable platforms lose life; life at or below 0 destroys the platform, so a
        /// power larger than the remaining life also destroys it.
        /// </summary>
        public virtual void Hit(int power)
        {
          if (bDestroyable)
          {
            iLife -= power;
            if (iLife <= 0)
              Destroy();
          }
        }

        /// <summary>
        /// Hides the sprite, marks the platform destroyed and plays the break sound placed by its
        /// screen x. Each attached sprite gets effect 21 at its centre and, outside edit mode, is
        /// disabled.
        /// </summary>
        public virtual void Destroy()
        {
          Image.Active = false;
          bDestroyed = true;
          SoundMan.PlaySound(1, "sound_destroyed", (int)(Image.Location.X + Global.levelOffset.X));

          foreach (Sprite s in lstSprites)
          {

            Game1.AddEffect(21, s.Location + new Vector2(s.CollideWidth / 2, s.FrameHeight / 2));

            if (!Game1.bEdit)
              s.Disabled = true;
          }
        }

        public virtual void Update(GameTime gameTime, bool bMove)
        {

          // A destroyed platform skips all of Update, including the ResetLoc branch, so only a
          // ResetLoc call clears bDestroyed.
          if (!bDestroyed)
          {
            Sprite s;

            if (bDestroyable)
            {
              int l;

              // Every 120 counter ticks the tint goes back to white, and on the odd multiples of
              // 60 it is reddened by remaining life: life 1 of 3 gives l = 85, so Color(255, 85,
              // 85). The tint holds in between, so a damaged platform alternates between the two
              // tints every 60 ticks.
              if (Game1.iCounter % 120 == 0)
              {
                foreach (Sprite sp in lstSprites)
                {
                  s = sp;
                  s.Tint = Color.White;
                }
              }
              else if (Game1.iCounter % 60 == 0)
              {
                foreach (Sprite sp in lstSprites)
                {
                  s = sp;
                  l = (int)(((float)iLife / iStartLife) * 255);
                  s.Tint = new Color(255, l, l);
                }
              }
            }

            Image.Update(); 

            // Turn On/Off vanishing Platforms
            
            if (Image.Active && bVanishing && bMove)
            {
              // The platform turns off once game time passes iOnAt + fOnTime, and turns on again
              // when (time + TimeOffset) % fOffTime falls within 0.1 s. With fOffTime 3 and offset
              // 0 it can reappear just after 3, 6 or 9 s. Appearing at 6.05 s stores iOnAt 6, so
              // with fOnTime 1.5 it vanishes after 7.5 s.
              if (bOn && gameTime.TotalGameTime.TotalSeconds > iOnAt + fOnTime)
              {
                bOn = false;
                SoundMan.PlaySound(1, "platVanish", (int)(Image.Location.X + Global.levelOffset.X));
              }
              else if ((gameTime.TotalGameTime.TotalSeconds + TimeOffset) % fOffTime <= 0.1 && !bOn)
              {
                bOn = true;
                iOnAt = (int)gameTime.TotalGameTime.TotalSeconds;
                SoundMan.PlaySound(1, "platAppear", (int)(Image.Location.X + Global.levelOffset.X));
              }
            }

            if (Image.Active)
            {

              // Added once per Update call while the sprite is active.
              Game1.lstActivePlats.Add(this);

              // Update Platform's Location

              if (bMovingTowardsTarget && bActivated && bMove)
              {
                // If Platform is orbiting, update orbit

                if (bOrbiting && bActivated && bMove)
                {
                  // The orbit index moves by the truncated product of speed and
                  // Global.fStylePlatSpeed, so a product under 1 leaves it still; reaching 336
                  // wraps to 0 and going below 0 wraps to 336.
                  iOrbitCounter++;
                  iCurrentOrbit += (int)(fSpeed * Global.fStylePlatSpeed);
                    if(iCurrentOrbit >= 336)
                        iCurrentOrbit = 0;
                    else if(iCurrentOrbit < 0)
                        iCurrentOrbit = 336;
                    // The new position is LocSave plus the orbit offset times the radius, and
                    // v2Change ends as new minus old.
                    v2Change = Image.Location;
                    Image.Location = v2LocSave + (Global.lstOrbits[iCurrentOrbit] * iOrbitRadius);
                    v2Change = v2Change - Image.Location;
                    v2Change *= -1;
                }

                // Always moving towards a target node ...

                else
                {
                  float fRSpeed = fSpeed * Global.fStylePlatSpeed;


                  v2Movement = new Vector2(v2Target.X - Image.Location.X, v2Target.Y - Image.Location.Y);

                  // When the target is farther than one step, the direction is scaled to the step
                  // length and each component is truncated toward zero: 10 right and 10 down at
                  // speed 4 gives (2.83, 2.83) and a move of (2, 2). Components under 1 become 0.
                  if (v2Movement.Length() > fRSpeed)
                  {
                    v2Movement.Normalize();
                    v2Movement *= fRSpeed;
                    v2Movement.X = (int)v2Movement.X;
                    v2Movement.Y = (int)v2Movement.Y;

                    Image.Location += v2Movement;
                    v2Change = v2Movement;
                  }

                  else // Platform Made it to node
                  {
                    // On the frame the target is in reach the platform snaps onto it; on the next
                    // it picks the next node, with no change since it stays put.
                    v2Change = v2Target - Image.Location;
                    // A platform with no nodes stays at its target with zero change. At the last
                    // node a looping path restarts at node 0, while a non-looping one stays there
                    // with zero change.
                    if (v2Target == Image.Location)
                    {
                      if (lstNodes.Count > 0)
                      {
                        if (iCurrentNode < lstNodes.Count() - 1)
                        {
                          iCurrentNode++;
                          v2Target = lstNodes[iCurrentNode];
                        }
                        else
                        {
                          if (bLoopPath)
                          {
                            iCurrentNode = 0;
                            v2Target = lstNodes[iCurrentNode];
                          }
                          else
                          {
                            v2Change = Vector2.Zero;
                            Image.Location = v2Target;
                          }
                        }
                        iNodesVisited++;
                      }
                      else
                        v2Change = Vector2.Zero;
                    }
                    else
                    {
                      Image.Location = v2Target;
                    }
                  }
                }
              }
              // Riders are moved only on frames where bMove allows movement.
              if (bMove)
                MoveSprites(v2Change);
            }
            else if (!Global.bPause) // Reset Platform location if it passes left boundary
            {
                // This runs on every frame the sprite is inactive and the game is not paused, not
                // just once.
                ResetLoc();
            }
          }
        }

        public virtual bool ActivePlat()
        {// Checks if platform is recently active
          return spImage.Active;
        }

        /// <summary>
        /// Pulls the draw offset back up and, for platforms set to deactivate, stops movement. The
        /// activation delay is not restored here, so if it already reached 0 the next OnAction
        /// activates at once.
        /// </summary>
        public virtual void ResetPlat()
        {// Reset platform for replay through level

              v2DrawOffset.Y = 0;

              if (bDeactivate)
              {            
                  v2Change = Vector2.Zero;
                  bActivated = false;
              }
        }

        /// <summary>
        /// Moves the platform back to LocSave and shifts attached sprites and enemies by the same
        /// amount, showing effect 15 only if it is on screen and actually moved. Activation and
        /// delay return to their saved values. A destroyed platform is rebuilt with life StartLife
        /// - 1 and its sprites re-enabled and tinted (255, 195, 195), and the path restarts at node
        /// 0 aiming at LocSave.
        /// </summary>
        public virtual void ResetLoc()
        {
          v2Change = Image.Location;
          Image.Location = LocSave;
          v2Change = v2Change - Image.Location;
          MoveSprites(v2Change * -1);
          Image.OnScreenCheck();
          if (Image.OnScreen && v2Change != Vector2.Zero)
              Game1.AddEffect(15, Image.Location);
          v2Change = Vector2.Zero;
          bActivated = bActivatedSave;
              iActivateDelay = iActivateDelaySave;

          if (bDestroyed)
          {
            bDestroyed = false;
            iLife = iStartLife - 1;
            foreach (Sprite s in lstSprites)
            {

              s.Disabled = false;
              s.Tint = Color.White;
              s.Tint = new Color(255, 195, 195);
            }
          }

          iCurrentNode = 0;
          iNodesVisited = 0;
          v2Target = LocSave;
        }

        /// <summary>
        /// Decorative sprites move only outside edit mode, but enemies whose PlatformOn matches
        /// iGroup always move, so every platform sharing a group moves those enemies.
        /// </summary>
        private void MoveSprites(Vector2 movement)
        {
          if (!Game1.bEdit)
          {
            foreach (Sprite sp in lstSprites)
            {
              sp.Location += movement;
            }
          }

          foreach (Enemy e in Game1.lstActiveEnemies)
          {
            if (e.PlatformOn == iGroup)
              e.Image.Location += movement;
          }
        }


        public void UpdateSpritePlat()
        {
          foreach (Sprite sp in lstSprites)
          {
            sp.Platform -= 1;
          }
        }

        public void Draw(SpriteBatch spriteBatch, bool selected, int editing)
        {
          if (Image.OnScreen && !bDestroyed)
          {
            Color color = Color.White;
            // Selection overrides everything. In edit mode, moving platforms (more than one node,
            // or orbiting) show green ahead of the kind colours, and yellow marks a destroyable
            // platform only when its kind has no colour of its own, such as kind 7.
            if (selected)
              color = Color.Orange;
            else if (Game1.iEdit != 0)
            {
              if (Nodes.Count() > 1 || bOrbiting)
                  color = Color.Green;
              else if (iSolid == 5)
                  color = Color.Red;
              else if (iSolid == 8)
                  color = Color.Purple;
              else if (iSolid == 9)
                  color = Color.Pink;
              else if (iSolid == 0)
                  color = Color.AliceBlue;
              else if (iSolid == 1)
                  color = Color.Blue;
              else if (bDestroyable)
                  color = Color.Yellow;
            }


            // Collision mode draws only kinds 0, 7, 1 and 10, each in a fixed colour that ignores
            // selection.
            if (Sprite.bCollisionMode)
            {
              if (iSolid == 0)
                spImage.Draw(spriteBatch, new Color(50, 50, 50), v2DrawOffset);
              else if (iSolid == 7)
                spImage.Draw(spriteBatch, Color.Blue, v2DrawOffset);
              else if (iSolid == 1)
                spImage.Draw(spriteBatch, Color.Black, v2DrawOffset);
              else if (iSolid == 10)
                spImage.Draw(spriteBatch, Color.Teal, v2DrawOffset);
            }
            else if (Game1.bEdit || !spImage.Img.Name.Equals("plats")) //Don't draw normal platforms in game
              spImage.Draw(spriteBatch, color, v2DrawOffset);
          }
        }
    }
}
