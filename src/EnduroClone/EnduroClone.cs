/*
 * Runs a small driving game in a Small Basic graphics window. A fixed scene of sky, grass, a
 * triangular road and a sun or moon is drawn once. An endless loop then steers the player's car
 * from the mouse and moves one other car down the road. All state lives in static Primitive fields
 * that valoresreset fills first, so it must run before background and spawnnpc read the sizes.
 * Each loop pass calls controlplayer then controlnpc, and controlnpc respawns the other car at the
 * horizon once it passes the bottom edge.
 */
using System;
using Microsoft.SmallBasic.Library;


internal sealed class _SmallBasicProgram
{
  private static Microsoft.SmallBasic.Library.Primitive janelaaltura;
  
  private static Microsoft.SmallBasic.Library.Primitive janelalargura;
  
  /// <summary>
  /// Random 1 or 2; 1 selects the daytime colours in background, anything else the night colours.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive setday;
  
  private static Microsoft.SmallBasic.Library.Primitive skyboxaltura;
  
  private static Microsoft.SmallBasic.Library.Primitive groundaltura;
  
  private static Microsoft.SmallBasic.Library.Primitive roadx1;
  
  private static Microsoft.SmallBasic.Library.Primitive roadx2;
  
  private static Microsoft.SmallBasic.Library.Primitive roadx3;
  
  private static Microsoft.SmallBasic.Library.Primitive roady1;
  
  private static Microsoft.SmallBasic.Library.Primitive roady2;
  
  private static Microsoft.SmallBasic.Library.Primitive sunmoonradius;
  
  private static Microsoft.SmallBasic.Library.Primitive carrolargura;
  
  private static Microsoft.SmallBasic.Library.Primitive carroaltura;
  
  private static Microsoft.SmallBasic.Library.Primitive playerx;
  
  private static Microsoft.SmallBasic.Library.Primitive playery;
  
  private static Microsoft.SmallBasic.Library.Primitive npcx;
  
  private static Microsoft.SmallBasic.Library.Primitive npcy;
  
  /// <summary>
  /// Random 1 to 3 drawn in spawnnpc, where it is mapped to a sideways step in direcao.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive randomnpc;
  
  private static Microsoft.SmallBasic.Library.Primitive npcspeed;
  
  private static Microsoft.SmallBasic.Library.Primitive skybox;
  
  private static Microsoft.SmallBasic.Library.Primitive ground;
  
  private static Microsoft.SmallBasic.Library.Primitive sunmoon;
  
  private static Microsoft.SmallBasic.Library.Primitive carrocor;
  
  /// <summary>
  /// player and npc hold the shape names returned by Shapes.AddRectangle, which Move and Remove use
  /// later.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive player;
  
  private static Microsoft.SmallBasic.Library.Primitive npc;
  
  /// <summary>
  /// Pixels added to npcx on each NPC step: 1, -1 or 0.
  /// </summary>
  private static Microsoft.SmallBasic.Library.Primitive direcao;
  
  internal static void _Main()
  {
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
    _SmallBasicProgram.valoresreset();
    _SmallBasicProgram.background();
    _SmallBasicProgram.spawnnpc();
    // Never exits; each pass moves the player to the mouse and advances the NPC one step, whose 1
    // ms delay paces the loop.
    while (true)
    {
      _SmallBasicProgram.controlplayer();
      _SmallBasicProgram.controlnpc();
    }
  }
  
  internal static void valoresreset()
  {
    _SmallBasicProgram.janelaaltura = 500.0;
    // Window width is two thirds of the height, 500 / 3 * 2 ≈ 333.3 pixels, and every other size
    // below derives from these two.
    _SmallBasicProgram.janelalargura = _SmallBasicProgram.janelaaltura / 3.0 * 2.0;
    Microsoft.SmallBasic.Library.GraphicsWindow.CanResize = "False";
    Microsoft.SmallBasic.Library.Mouse.HideCursor();
    // ajusta o dia
    _SmallBasicProgram.setday = Microsoft.SmallBasic.Library.Math.GetRandomNumber(2.0);
    // primitivas do background
    _SmallBasicProgram.skyboxaltura = _SmallBasicProgram.janelaaltura / 3.0;
    // Sky takes the top third (≈166.7) and grass the remaining two thirds (≈333.3), so they meet
    // at y ≈ 166.7.
    _SmallBasicProgram.groundaltura = _SmallBasicProgram.janelaaltura / 3.0 * 2.0;
    // valores do sol/lua
    _SmallBasicProgram.sunmoonradius = _SmallBasicProgram.janelalargura / 4.0;
    // pista
    _SmallBasicProgram.roadx1 = _SmallBasicProgram.janelalargura / 10.0 * 1;
    _SmallBasicProgram.roadx2 = _SmallBasicProgram.janelalargura / 2.0;
    _SmallBasicProgram.roadx3 = _SmallBasicProgram.janelalargura / 10.0 * 9;
    _SmallBasicProgram.roady1 = _SmallBasicProgram.janelaaltura;
    // Road triangle: its base lies on the bottom edge from x ≈ 33.3 to 300, and its apex sits at
    // the centre x ≈ 166.7 on the horizon, y = 500 − 333.3 ≈ 166.7.
    _SmallBasicProgram.roady2 = _SmallBasicProgram.janelaaltura - _SmallBasicProgram.groundaltura;
    // X e Y do player
    _SmallBasicProgram.carrolargura = _SmallBasicProgram.janelalargura / 6.0;
    // Car size is ≈55.6 by 37.0, shared by the player and NPC shapes and by the collision test.
    _SmallBasicProgram.carroaltura = _SmallBasicProgram.carrolargura / 3.0 * 2;
    // player
    _SmallBasicProgram.playerx = _SmallBasicProgram.janelalargura - _SmallBasicProgram.carrolargura / 2.0;
    // Player starts at x ≈ 305.6 and y = 500 − 55.6 ≈ 444.4, offset by the car width rather than
    // its height; controlplayer replaces x on its first pass.
    _SmallBasicProgram.playery = _SmallBasicProgram.janelaaltura - _SmallBasicProgram.carrolargura;
    // npc
    _SmallBasicProgram.npcx = _SmallBasicProgram.janelalargura / 2.0 - _SmallBasicProgram.carrolargura / 2.0;
    // NPC starts centred on the road just below the horizon, at x ≈ 138.9, y ≈ 203.7; spawnnpc
    // sets the same values again.
    _SmallBasicProgram.npcy = _SmallBasicProgram.skyboxaltura + _SmallBasicProgram.carroaltura;
    _SmallBasicProgram.randomnpc = Microsoft.SmallBasic.Library.Math.GetRandomNumber(3.0);
    // Pixels the NPC moves down per step; from the start y ≈ 203.7 it passes y = 500 after 50
    // steps.
    _SmallBasicProgram.npcspeed = 6.0;
  }
  
  internal static void background()
  {
    Microsoft.SmallBasic.Library.GraphicsWindow.Height = _SmallBasicProgram.janelaaltura;
    Microsoft.SmallBasic.Library.GraphicsWindow.Width = _SmallBasicProgram.janelalargura;
    Microsoft.SmallBasic.Library.GraphicsWindow.Show();
    Microsoft.SmallBasic.Library.GraphicsWindow.Clear();
    // skybox
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(_SmallBasicProgram.setday == 1.0))
    {
      Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "LightBlue";
    }
    else
    {
      Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Black";
    }
    // Shapes appear in the order added, so sky, grass, road, sun or moon, and player are layered
    // back to front; the skybox stays at the default position 0,0.
    _SmallBasicProgram.skybox = Microsoft.SmallBasic.Library.Shapes.AddRectangle(_SmallBasicProgram.janelalargura, _SmallBasicProgram.skyboxaltura);
    // ground
    Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Green";
    _SmallBasicProgram.ground = Microsoft.SmallBasic.Library.Shapes.AddRectangle(_SmallBasicProgram.janelalargura, _SmallBasicProgram.groundaltura);
    Microsoft.SmallBasic.Library.Shapes.Move(_SmallBasicProgram.ground, 0.0, _SmallBasicProgram.skyboxaltura);
    Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Gray";
    Microsoft.SmallBasic.Library.Shapes.AddTriangle(_SmallBasicProgram.roadx1, _SmallBasicProgram.roady1, _SmallBasicProgram.roadx2, _SmallBasicProgram.roady2, _SmallBasicProgram.roadx3, _SmallBasicProgram.roady1);
    // sol ou lua
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(_SmallBasicProgram.setday == 1.0))
    {
      Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Yellow";
    }
    else
    {
      Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "LightGray";
    }
    // The value is passed as both width and height, giving a circle ≈83.3 wide placed at ≈41.7,
    // 41.7, which ends at y = 125, inside the sky.
    _SmallBasicProgram.sunmoon = Microsoft.SmallBasic.Library.Shapes.AddEllipse(_SmallBasicProgram.sunmoonradius, _SmallBasicProgram.sunmoonradius);
    Microsoft.SmallBasic.Library.Shapes.Move(_SmallBasicProgram.sunmoon, _SmallBasicProgram.sunmoonradius / 2.0, _SmallBasicProgram.sunmoonradius / 2.0);
    // player
    _SmallBasicProgram.carrocor = Microsoft.SmallBasic.Library.GraphicsWindow.GetRandomColor();
    Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = _SmallBasicProgram.carrocor;
    _SmallBasicProgram.player = Microsoft.SmallBasic.Library.Shapes.AddRectangle(_SmallBasicProgram.carrolargura, _SmallBasicProgram.carroaltura);
    Microsoft.SmallBasic.Library.Shapes.Move(_SmallBasicProgram.player, _SmallBasicProgram.playerx, _SmallBasicProgram.playery);
  }
  
  internal static void spawnnpc()
  {
    // Deletes the previous NPC shape before a new one is made, so only one NPC exists at a time.
    Microsoft.SmallBasic.Library.Shapes.Remove(_SmallBasicProgram.npc);
    _SmallBasicProgram.npcx = _SmallBasicProgram.janelalargura / 2.0 - _SmallBasicProgram.carrolargura / 2.0;
    _SmallBasicProgram.npcy = _SmallBasicProgram.skyboxaltura + _SmallBasicProgram.carroaltura;
    _SmallBasicProgram.randomnpc = Microsoft.SmallBasic.Library.Math.GetRandomNumber(3.0);
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(_SmallBasicProgram.randomnpc == 1.0))
    {
      _SmallBasicProgram.direcao = 1.0;
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(_SmallBasicProgram.randomnpc == 2.0))
    {
      _SmallBasicProgram.direcao = -1.0;
    }
    else if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(_SmallBasicProgram.randomnpc == 3.0))
    {
      _SmallBasicProgram.direcao = 0.0;
    }
    // Each NPC gets a fresh random colour; carrocor is reused and its earlier value is
    // overwritten, while the player shape keeps the brush it was drawn with.
    _SmallBasicProgram.carrocor = Microsoft.SmallBasic.Library.GraphicsWindow.GetRandomColor();
    Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = _SmallBasicProgram.carrocor;
    _SmallBasicProgram.npc = Microsoft.SmallBasic.Library.Shapes.AddRectangle(_SmallBasicProgram.carrolargura, _SmallBasicProgram.carroaltura);
    Microsoft.SmallBasic.Library.Shapes.Move(_SmallBasicProgram.npc, _SmallBasicProgram.npcx, _SmallBasicProgram.npcy);
  }
  
  internal static void controlplayer()
  {
    // Centres the car on the mouse pointer; playerx keeps this value even when the shape is not
    // moved, and controlnpc tests collisions against it.
    _SmallBasicProgram.playerx = Microsoft.SmallBasic.Library.GraphicsWindow.MouseX - _SmallBasicProgram.carrolargura / 2.0;
    // The car moves only while x lies between width/8 ≈ 41.7 and width*7/8 − car width ≈ 291.7 −
    // 55.6 ≈ 236.1, which keeps it over the road near its base.
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(_SmallBasicProgram.playerx > _SmallBasicProgram.janelalargura / 8.0, _SmallBasicProgram.playerx < _SmallBasicProgram.janelalargura / 8.0 * 7 - _SmallBasicProgram.carrolargura)))
    {
      Microsoft.SmallBasic.Library.Shapes.Move(_SmallBasicProgram.player, _SmallBasicProgram.playerx, _SmallBasicProgram.playery);
    }
  }
  
  internal static void controlnpc()
  {
    // Draws the position left by the previous step before this step updates it.
    Microsoft.SmallBasic.Library.Shapes.Move(_SmallBasicProgram.npc, _SmallBasicProgram.npcx, _SmallBasicProgram.npcy);
    // Both clauses need the two cars to overlap vertically. The first also needs npcx < playerx <
    // npcx + width, and the second widens this to npcx − width < playerx < npcx + width. While
    // either holds, the NPC does not advance and stays put until the player moves away; e.g. npcx
    // ≈ 138.9 blocks playerx ≈ 150 but not 200.
    if (!Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_Or(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.op_And(_SmallBasicProgram.npcy + _SmallBasicProgram.carroaltura > _SmallBasicProgram.playery, _SmallBasicProgram.npcy < _SmallBasicProgram.playery + _SmallBasicProgram.carroaltura), _SmallBasicProgram.npcx < _SmallBasicProgram.playerx), _SmallBasicProgram.npcx + _SmallBasicProgram.carrolargura > _SmallBasicProgram.playerx), Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Primitive.op_And(_SmallBasicProgram.npcy + _SmallBasicProgram.carroaltura > _SmallBasicProgram.playery, _SmallBasicProgram.npcy < _SmallBasicProgram.playery + _SmallBasicProgram.carroaltura), _SmallBasicProgram.npcy + _SmallBasicProgram.carroaltura > _SmallBasicProgram.playery), _SmallBasicProgram.npcx + _SmallBasicProgram.carrolargura > _SmallBasicProgram.playerx), _SmallBasicProgram.npcx - _SmallBasicProgram.carrolargura < _SmallBasicProgram.playerx))))
    {
      _SmallBasicProgram.npcx = _SmallBasicProgram.npcx + _SmallBasicProgram.direcao;
      _SmallBasicProgram.npcy = _SmallBasicProgram.npcy + _SmallBasicProgram.npcspeed;
    }
    Microsoft.SmallBasic.Library.Program.Delay(1.0);
    // Once the NPC's top edge is below the 500-pixel bottom edge, it is replaced by a new one at
    // the horizon.
    if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(_SmallBasicProgram.npcy > _SmallBasicProgram.janelaaltura))
    {
      _SmallBasicProgram.spawnnpc();
    }
  }
}
