/*
 * loop runs once per frame with the mouse position and button states, and detects press and
 * release edges by comparing them with LASTLDOWN and LASTRDOWN. While the simulation runs, presses
 * and releases on action zones become mouse events for the objects. Unless an action-zone press is
 * still held, the left button drives editing: dragging selected objects, rubber-band selection,
 * and drawing a path between connection points that is turned into vertical and horizontal link
 * objects. The same handling also picks the object whose configuration panel is shown. Afterwards
 * each object is drawn: its linked GameObject is positioned, and its static, dynamic, runtime and
 * port-marker layers are rebuilt as its modifier flags and gpleaseredraw request. The GDI-style
 * helpers scale and quarter-turn their coordinates by the modifier and emit shapes into curd2d
 * with the pen and brush last chosen through SelectObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static mainasi2;

namespace lorvenor
{
	/// <summary>
	/// The main ASI object, contains all scene ASI objects, gdi objects, main plugins interfaces, it draws images with 2D ASO drawings
	/// </summary>
	public partial class asi : MonoBehaviour
	{
		/// <summary>
		/// the looping cycle entry function
		/// </summary>
		/// <param name="MOUSEX">Mouse position X in scene</param>
		/// <param name="MOUSEY">Mouse position Y in scene</param>
		/// <param name="LDOWN">Mouse left button state</param>
		/// <param name="RDOWN">Mouse rightbutton state</param>
		public void loop(int MOUSEX, int MOUSEY, bool LDOWN, bool RDOWN)
		{
			// Marks that this frame's press landed on an action zone, so editing below is blocked
			// until the left button is released.
			bool actionzonefound = false;
			if (runing)
			{
				if ((LDOWN != LASTLDOWN) && LDOWN)
				{
					uint actionobjectfound = 0;
					uint actionzonefound2 = 0;
					if (GetActionZone(MOUSEX, MOUSEY, ref actionobjectfound, ref actionzonefound2, fscale))
					{
						// Zones with bit 0x8000 set are not routed as click events.
						if ((actionzonefound2 & 0x8000u) == 0)
						{
							clickedobject = (int)actionobjectfound;
							clickedzone = (int)actionzonefound2;
							// Event codes used here: 2 for left press, 1 for left release, 4 for
							// right press and 3 for right release.
							mouseevent(actionobjectfound, 2, (int)actionzonefound2);
							actionzonefound = true;
						}
					}
				}
				// The release goes to the object and zone recorded at the press, not to whatever
				// is under the cursor now, and it is sent once because clickedobject is reset to
				// -1.
				if (!LDOWN && clickedobject != -1)
				{
					mouseevent((uint)clickedobject, 1, clickedzone);
					clickedobject = -1;
				}
				if ((RDOWN != LASTRDOWN) && RDOWN)
				{
					uint actionobjectfound = 0;
					uint actionzonefound2 = 0;
					if (GetActionZone(MOUSEX, MOUSEY, ref actionobjectfound, ref actionzonefound2, fscale))
					{
						if ((actionzonefound2 & 0x8000u) == 0)
						{
							rclickedobject = (int)actionobjectfound;
							rclickedzone = (int)actionzonefound2;
							mouseevent(actionobjectfound, 4, (int)actionzonefound2);
							actionzonefound = true;
						}
					}
				}
				else if (!RDOWN && rclickedobject != -1)
				{
					// This release branch is an else of the press edge, so a release is never sent
					// on the same frame as a right press.
					mouseevent((uint)rclickedobject, 3, rclickedzone);
					rclickedobject = -1;
				}
			}
			// actionzonenotreleased stays set from an action-zone press until the left button is
			// up, so dragging after clicking a control never moves or selects objects.
			if (!LDOWN) actionzonenotreleased = false;
			if (actionzonefound) actionzonenotreleased = true;
			if (!actionzonenotreleased)
			{
				if (LDOWN && LASTLDOWN)
				{
					if (!selecting)
					{
						if (startclickoverobject && !moving)
						{
							// A drag starts only after the mouse has moved at least
							// ASI_DDRIVE_BUTTON on either axis from the press point, so jitter
							// during a plain click moves nothing.
							if (Math.Abs(MOUSEX - MOUSEXLDOWN) >= ASI_DDRIVE_BUTTON || Math.Abs(MOUSEY - MOUSEYLDOWN) >= ASI_DDRIVE_BUTTON)
							{
								AP.hideconf();
								inspectedobjnum = -1;
								moving = true;
								setmodified(false, false);
								MOVEX = MOUSEX / 10.0;
								MOVEY = MOUSEY / 10.0;
							}
						}
						if (moving)
						{
							double NMOVEX = MOUSEX / 10.0;
							double NMOVEY = MOUSEY / 10.0;

							if (NMOVEX != MOVEX || NMOVEY != MOVEY)
							{
								double dx = NMOVEX - MOVEX;
								double dy = NMOVEY - MOVEY;

								// Only whole units are applied. For example, with MOVEX 12.0 and
								// the mouse at 147, NMOVEX is 14.7 and dx is 2.7, so every
								// selected object moves by 2, MOVEX becomes 14.0, and the 0.7
								// carries over to later frames.
								if (Math.Abs(dx) >= 1.0 || Math.Abs(dy) >= 1.0)
								{
									for (int n = 0; n < asiobjs.Count; n++)
									{
										if (IsSelectedObject((uint)n))
										{
											// Integer properties 5 and 6 hold the object's x and
											// y.
											double x = getintproperty(n, 5u);
											double y = getintproperty(n, 6u);
											setintproperty(n, 5u, (int)x + (int)dx);
											setintproperty(n, 6u, (int)y + (int)dy);
										}
									}
									MOVEX += (int)dx;
									MOVEY += (int)dy;
								}
							}
						}
					}
					if (!moving)
					{
						if (!selecting)
						{
							if (!startclickoverobject)
							{
								// A press on empty space that passes the same threshold starts a
								// rubber-band selection instead of a drag.
								if (Math.Abs(MOUSEX - MOUSEXLDOWN) >= ASI_DDRIVE_BUTTON || Math.Abs(MOUSEY - MOUSEYLDOWN) >= ASI_DDRIVE_BUTTON)
								{
									AP.hideconf();
									inspectedobjnum = -1;
									selecting = true;
								}
							}
						}
						else
						{
							// The rectangle runs from the press point to the cursor, so its width
							// and height are negative when dragging up or left.
							displayhelper.selrect = new UnityEngine.Rect(MOUSEXLDOWN, MOUSEYLDOWN, MOUSEX - MOUSEXLDOWN, MOUSEY - MOUSEYLDOWN);
							// The zoomed corners are packed with the minimum corner in x, y and
							// the maximum corner in the width and height slots, which is the form
							// SelectObjects receives.
							Rect r = new Rect((int)(displayhelper.selrect.xMin * mainasi.zoom), (int)(displayhelper.selrect.yMin * mainasi.zoom),
											  (int)(displayhelper.selrect.xMax * mainasi.zoom), (int)(displayhelper.selrect.yMax * mainasi.zoom));
							// Without LeftShift the selection is cleared and rebuilt every frame,
							// so it follows the rectangle as it shrinks; with LeftShift it only
							// adds to the existing selection.
							if (!Input.GetKey(KeyCode.LeftShift)) SelectAllObjects(0);
							SelectObjects(r, mainasi.zoom, false);
						}
					}
				}
				else
				{
					// On release the final rectangle is applied once more before it is cleared.
					if (selecting)
					{
						Rect r = new Rect((int)(displayhelper.selrect.xMin * mainasi.zoom), (int)(displayhelper.selrect.yMin * mainasi.zoom),
										  (int)(displayhelper.selrect.xMax * mainasi.zoom), (int)(displayhelper.selrect.yMax * mainasi.zoom));
						if (!Input.GetKey(KeyCode.LeftShift)) SelectAllObjects(0);
						SelectObjects(r, mainasi.zoom, false);
						displayhelper.selrect = new UnityEngine.Rect(0, 0, 0, 0);
						selecting = false;
					}
					if (moving)
					{
						// Ending a drag re-shows the parent of srlib's GameObject and calls
						// setmodified(true, false), pairing the hideconf and setmodified(false,
						// false) done when the drag began.
						srlib.gameObject.transform.parent.gameObject.SetActive(true);
						setmodified(true, false);
						moving = false;
					}
				}
				///point readirection
				if (!LDOWN && !LASTLDOWN && !mainasi.thisistouchscreen)
				{
					// Hover feedback is skipped while the pointer is over the library, properties
					// or graph panels, and happens only with no button held on this or the last
					// frame.
					if (!library.over && !asiproperties.overproperties && !graph.over)
					{
						uint gobjectindex = 0;
						int ox = 0, oy = 0, type = 0;
						uint outconnexionindex = 0;
						if (GetPtConnexion(MOUSEX, MOUSEY, ref outconnexionindex, ref gobjectindex, 1.0, ref ox, ref oy, ref type))
						{
							Cursor.SetCursor(mainasi2.targetcursor, new Vector2(32, 32), CursorMode.Auto);
							if (drawlinephase == 1)
							{
								displayhelper2.addpoint(MOUSEX, MOUSEY, true);
							}
						}
						else
						{
							if (drawlinephase == 0)
							{
								// Cursor hotspot (32, 32) is used for every cursor set here,
								// including the default one.
								Cursor.SetCursor(null, new Vector2(32, 32), CursorMode.Auto);
							}
							else
							{
								displayhelper2.addpoint(MOUSEX, MOUSEY, true);
								Cursor.SetCursor(mainasi2.drawlinkcursor, new Vector2(32, 32), CursorMode.Auto);
							}
						}
					}
					else
					{
						Cursor.SetCursor(null, new Vector2(32, 32), CursorMode.Auto);
					}
				}
				else Cursor.SetCursor(null, new Vector2(32, 32), CursorMode.Auto);

				// A right press cancels any path being drawn.
				if (RDOWN && !LASTRDOWN)
				{
					displayhelper2.clearallpoints();
					drawlinephase = 0;
				}

				if (LDOWN && !LASTLDOWN)
				{
					// The press point is the reference for the drag and selection thresholds
					// above.
					MOUSEXLDOWN = MOUSEX;
					MOUSEYLDOWN = MOUSEY;
					int outobj = -1;
					int outzone = 0;
					startclickoverobject = false;
					uint gobjectindex = 0;
					uint outconnexionindex = 0;
					int ox = 0, oy = 0, type = 0;
					// drawlinephase: 0 means no path, 1 means drawing, and 2 means a path was just
					// finished this frame. A press on a connection point adds that point's snapped
					// position ox, oy.
					if (!moving && !selecting && GetPtConnexion(MOUSEX, MOUSEY, ref outconnexionindex, ref gobjectindex, 1.0, ref ox, ref oy, ref type))
					{
						displayhelper2.addpoint(ox, oy, false);
						if (drawlinephase == 1)
						{
							/*test double point (no usefull dvector lign)*/
							setmodified(true, false);
							// Repeatedly removes the middle of any three consecutive points that
							// share x or share y, restarting after each removal; for example,
							// (0,0), (0,5), (0,9) becomes (0,0), (0,9). Starting at Count-3 keeps
							// i+2 in range, and fewer than three points skip the loop.
							bool pointremoved = true;
							while (pointremoved)
							{
								pointremoved = false;
								for (int i = displayhelper2.createlinkpreview.Count - 3; i >= 0; i--)
								{
									if (displayhelper2.createlinkpreview[i].x == displayhelper2.createlinkpreview[i + 1].x &&
										displayhelper2.createlinkpreview[i].x == displayhelper2.createlinkpreview[i + 2].x)
									{
										displayhelper2.createlinkpreview.RemoveAt(i + 1);
										pointremoved = true;
										break;
									}
									else
									if (displayhelper2.createlinkpreview[i].y == displayhelper2.createlinkpreview[i + 1].y &&
										displayhelper2.createlinkpreview[i].y == displayhelper2.createlinkpreview[i + 2].y)
									{
										displayhelper2.createlinkpreview.RemoveAt(i + 1);
										pointremoved = true;
										break;
									}
								}
							}
							/*create resultant links*/
							int number_of_points = displayhelper2.createlinkpreview.Count;
							// Each consecutive point pair becomes one link object. Equal x gives a
							// vertical link starting at the smaller y with height |dy|. Any other
							// pair gives a horizontal link at P1.y.
							for (int i = 1; i < number_of_points; i++)
							{
								int new_obj_posx = 0;
								int new_obj_posy = 0;
								int new_obj_sizex = 0;
								int new_obj_sizey = 0;
								Vector2 P1 = displayhelper2.createlinkpreview[i - 1];
								Vector2 P2 = displayhelper2.createlinkpreview[i];
								if (P1.x == P2.x)
								{
									new_obj_posx = (int)P1.x;
									if (P1.y > P2.y)
									{
										new_obj_posy = (int)P2.y;
										new_obj_sizey = (int)(P1.y - P2.y);
									}
									else
									{
										new_obj_posy = (int)P1.y;
										new_obj_sizey = (int)(P2.y - P1.y);
									}
									string path;
									// type comes from the connection point that ended the path and
									// picks the link variant; any other type gives an empty path.
									switch (type)
									{
										case 1:
											path = "vlink.aco";
											break;
										case 2:
											path = "evlink.aco";
											break;
										case 3:
											path = "vlinkh.aco";
											break;
										default:
											path = "";
											break;
									}

									// The new object is recognised by the object count growing by
									// exactly one, and it is the object at the old count's index.
									int lastnumberobject = GetObjectNumber();
									List<uint> asosources = new List<uint>();
									string ni = "//ASIITEM:BEGINOBJECT___$\r\n//ASIITEM___$:ACO=" + path + "\r\n//ASIITEM:ENDOBJECT___$";
									byte[] bni = new byte[ni.Length];
									// Each char is truncated to its low byte.
									for (int j = 0; j < ni.Length; j++) bni[j] = (byte)ni[j];
									mainasi2.addaso(null, bni, ref asosources, true, false);

									if (GetObjectNumber() - lastnumberobject == 1)
									{
										SetObjectPos((uint)lastnumberobject, new_obj_posx, new_obj_posy, 0);
										// Size is multiplied by ASI_DDRIVE_BUTTON but position is
										// not, because the drawing loop multiplies positions by
										// ASI_DDRIVE_BUTTON later.
										SetObjectSize((uint)lastnumberobject, new_obj_sizex * ASI_DDRIVE_BUTTON, new_obj_sizey * ASI_DDRIVE_BUTTON);
										asiinit(lastnumberobject);
									}
									else Debug.LogError("can't create vlink");
								}
								else
								{
									new_obj_posy = (int)P1.y;
									if (P1.x > P2.x)
									{
										new_obj_posx = (int)P2.x;
										new_obj_sizex = (int)(P1.x - P2.x);
									}
									else
									{
										new_obj_posx = (int)P1.x;
										new_obj_sizex = (int)(P2.x - P1.x);
									}
									string path;
									switch (type)
									{
										case 1:
											path = "hlink.aco";
											break;
										case 2:
											path = "ehlink.aco";
											break;
										case 3:
											path = "hlinkh.aco";
											break;
										default:
											path = "";
											break;
									}

									int lastnumberobject = GetObjectNumber();
									List<uint> asosources = new List<uint>();
									string ni = "//ASIITEM:BEGINOBJECT___$\r\n//ASIITEM___$:ACO=" + path + "\r\n//ASIITEM:ENDOBJECT___$";
									byte[] bni = new byte[ni.Length];
									for (int j = 0; j < ni.Length; j++) bni[j] = (byte)ni[j];
									mainasi2.addaso(null, bni, ref asosources, true, false);

									if (GetObjectNumber() - lastnumberobject == 1)
									{
										SetObjectPos((uint)lastnumberobject, new_obj_posx, new_obj_posy, 0);
										SetObjectSize((uint)lastnumberobject, new_obj_sizex * ASI_DDRIVE_BUTTON, new_obj_sizey * ASI_DDRIVE_BUTTON);
										asiinit(lastnumberobject);
									}
									else Debug.LogError("can't create hlink");
								}
							}
							// Phase 2 makes the object selection and panel checks below skip this
							// press; the phase is reset to 0 at the end of the frame.
							displayhelper2.clearallpoints();
							drawlinephase = 2;
						}
						else
						if (drawlinephase == 0)
						{
							// The first press on a connection point starts a path, and linedraw
							// holds only that start point.
							Debug.Log("drawlinephase=1");
							linedraw = new List<Vector2>();
							linedraw.Add(new Vector2(ox, oy));
							drawlinephase = 1;
						}
					}
					else
					{
						if (drawlinephase == 1)
						{
							// A press away from any connection point while drawing adds a bend at
							// the raw mouse position.
							displayhelper2.addpoint(MOUSEX, MOUSEY, false);
						}
					}
					// In the idle phase, a press over an object selects it (LeftShift keeps the
					// others) and arms dragging. A press on empty space clears the selection and
					// hides the library.
					if (drawlinephase == 0 && GetPtObject(MOUSEX, MOUSEY, ref outobj, 1.0, ref outzone))
					{
						startclickoverobject = true;
						if (!IsSelectedObject((uint)outobj))
						{
							if (!Input.GetKey(KeyCode.LeftShift))
								SelectAllObjects(0);
							SelectThisObject((uint)outobj, 1, true);
						}
					}
					else
					{
						SelectAllObjects(0);
						LIB.hidelib();
					}
					int iobj = GetObjectNumber();
					int teste_num = 0;
					bool can_delete = false;
					// The first selected object with a configuration becomes the inspected one.
					// can_delete is set only when some object was already inspected before this
					// press.
					for (int n = 0; n < iobj; n++)
					{
						uint iconf; int itype;
						if (IsSelectedObject((uint)n) && (asiobjs[n].getconf___(out iconf, out itype) != null))
						{
							teste_num = 1;
							if (inspectedobjnum != -1)
							{
								can_delete = true;
							}

							inspectedobjnum = n;
							break;
						}
					}
					if (drawlinephase == 0 && teste_num == 1)
					{
						inspectedobj = asiobjs[inspectedobjnum].getconf___(out uint isignature, out int itype_);
						if (inspectedobj != null)
						{
							// The panel opens only on such a repeated press or while the delete
							// button is shown.
							if (can_delete || mainasi2.deletebutton.activeSelf)
							{
								if (LIB.gameObject.activeSelf) LIB.hidelib();
								AP.gameObject.SetActive(true);
								pleaseupdatebuttons = 2;
								AP.Initialize(asiobjs[inspectedobjnum], this, inspectedobjnum, inspectedobj, isignature, itype_);
							}
						}
						else { AP.hideconf(); inspectedobjnum = -1; }
					}
					else { AP.hideconf(); inspectedobjnum = -1; }
				}
			}
			// Phase 2 lasts exactly one frame.
			if (drawlinephase == 2) drawlinephase = 0;
			LASTLDOWN = LDOWN;
			LASTRDOWN = RDOWN;
			// Guards the index after objects have been removed.
			if (inspectedobjnum >= asiobjs.Count) inspectedobjnum = -1;
			// setconf___ with 0xFFFFFFFF is called every frame, and bit value 2 in its result
			// makes the configuration be fetched again.
			if (inspectedobjnum != -1)
				if ((asiobjs[inspectedobjnum].setconf___(0xFFFFFFFF, inspectedobj) & 2) != 0)
					inspectedobj = asiobjs[inspectedobjnum].getconf___(out uint isignature, out int itype);

			int val, valMax;

			for (valMax = asiobjs.Count, val = 0; val < valMax; val++)
			{

				int x = 0;
				int y = 0;
				int angle = 0;
				GetObjectPos(val, ref x, ref y, ref angle);
				uint dx = 0;
				uint dy = 0;
				GetObjectSize(val, ref dx, ref dy);

				x *= ASI_DDRIVE_BUTTON;
				y *= ASI_DDRIVE_BUTTON;

				// The drawing origin moves to the rotated corner. For example, with angle 1, dy 20
				// and x 0, x becomes 20; angle 2 adds both sizes, and angle 3 adds dx to y.
				switch (angle & 3)
				{
					case 1:
						x += (int)dy;
						break;
					case 2:
						x += (int)dx;
						y += (int)dy;
						break;
					case 3:
						y += (int)dx;
						break;
				}

				this.dx = x;
				this.dy = y;


				curd2d = asiobjs[val].d2ddrawstatic;
				// Nothing is drawn while screencoef.x is 0.
				if (curd2d != null && draw2d.screencoef.x != 0)
				{

					if (asiobjs[val].linkedo)
					{
						float zvalue = asiobjs[val].linkedo.transform.localPosition.z;
						// Screen y grows upward, so y is subtracted from the origin while z is
						// kept.
						asiobjs[val].linkedo.transform.localPosition = new Vector3(mainasi.orgpos.x + x * mainasi.zoom * draw2d.screencoef.x, mainasi.orgpos.y - y * mainasi.zoom * draw2d.screencoef.y, zvalue);
					}

					object modifier = 0;

					asiobjs[val].getproperties___(0x4FFFFFFF, ref modifier);
					// Modifier flag bits: bit 0 rebuilds the static layer, bit 2 the dynamic
					// layer, and bit 1 the runtime static visual layer.
					if (((int)modifier & 1) != 0)
					{
						curd2d.init();
						curd2d.gameObject.SetActive(true);
						arcdirection = 0;
						SelectObject(GetStockObject(NULL_BRUSH));
						SelectObject(GetStockObject(BLACK_PEN));
						asiobjs[val].draw___(staticpen, mobilepen, connexionpen, angle);
						curd2d.cook(1, val);


					}

					if (gpleaseredraw > 0 || (((int)modifier & 4) != 0))
					{

						arcdirection = 0;
						curd2d = asiobjs[val].d2ddrawdynamic;
						SelectObject(GetStockObject(NULL_BRUSH));
						SelectObject(GetStockObject(BLACK_PEN));
						asiobjs[val].drawdyn___(curd2d, staticpen, mobilepen, connexionpen, angle);


					}


					if (runing)
					{
						// While gpleaseredraw is 2 the runtime visual layers are skipped; once it
						// counts down to 1 they are forced to redraw.
						if (gpleaseredraw < 2)
						{

							if (gpleaseredraw > 0 || (((int)modifier & 2) != 0))
							{

								curd2d = asiobjs[val].d2dvisudrawstatic;
								curd2d.init();
								arcdirection = 0;
								SelectObject(GetStockObject(NULL_BRUSH));
								SelectObject(GetStockObject(BLACK_PEN));
								asiobjs[val].visudraw___(truepen, falsepen, unknowpen, angle);
								curd2d.cook(2, val);

							}
							curd2d = asiobjs[val].d2dvisudrawdynamic;
							arcdirection = 0;
							asiobjs[val].visudrawdyn___(curd2d, truepen, falsepen, unknowpen, angle);

						}
					}
				}
				curd2d = asiobjs[val].d2ddrawmisc;
				// The port-marker layer is rebuilt only when d2dmiscneedrefresh is set, and
				// rebuilding clears the flag.
				if (asiobjs[val].d2dmiscneedrefresh != 0)
				{
					if (curd2d != null)
					{
						curd2d.init();
						asiobjs[val].d2dmiscneedrefresh = 0;
						drawbrushcolor = 0;
						nconnexions[0] = 0;
						asiobjs[val].getconnexion___(ref nconnexions, ref connexiontype, ref connexionx, ref connexiony);

						// Fixed sizes of 128 require every object's port count to stay within 128.
						int[] nmatching = new int[128];
						int[] nconflicting = new int[128];

						uint n, oi, oc;
						decimal[] sx = new decimal[128];
						decimal[] sy = new decimal[128];
						int[] stype = new int[128];
						uint mc = 0;
						uint mci = 0;

						getmatrixconnexions((uint)val, ref mci, ref sx, ref sy, ref stype);
						// For each of this object's ports, the loop counts ports of all objects,
						// itself included, at the same coordinates, split into compatible and
						// incompatible technology. Because the port matches itself, nmatching
						// below 2 means it has no partner.
						for (oc = 0; oc < valMax; oc++)
						{
							decimal[] mx = new decimal[128];
							decimal[] my = new decimal[128];
							int[] mtype = new int[128];
							uint a = 0;
							getmatrixconnexions(oc, ref a, ref mx, ref my, ref mtype);
							for (n = 0; n < a; n++)
							{

								for (oi = 0; oi < mci; oi++)
								{
									if (mx[n] == sx[oi] && my[n] == sy[oi] && compatibletechnology((uint)mtype[n], (uint)stype[oi]) != 0) nmatching[oi]++;
									if (mx[n] == sx[oi] && my[n] == sy[oi] && compatibletechnology((uint)mtype[n], (uint)stype[oi]) == 0) nconflicting[oi]++;
								}
							}
						}
						for (mc = 0; mc < nconnexions[0]; mc++)
						{
							if (!runing)
							{
								// An unconnected port gets a ring of radius 8 in truepen, shown
								// only while stopped.
								if (nmatching[mc] < 2)
								{
									selectobject(truepen);
									Ellipse_(angle, (int)connexionx[mc] - 8, (int)connexiony[mc] - 8, (int)connexionx[mc] + 8, (int)connexiony[mc] + 8);
								}
							}
							if (!runing)
							{
								// A conflicting port gets a ring of radius
								// ASI_DDRIVE_ELECDIRECTPLUG crossed by a diagonal stroke.
								if (nconflicting[mc] > 0)
								{
									selectobject(truepen);
									Ellipse_(angle, (int)connexionx[mc] - ASI_DDRIVE_ELECDIRECTPLUG, (int)connexiony[mc] - ASI_DDRIVE_ELECDIRECTPLUG, (int)connexionx[mc] + ASI_DDRIVE_ELECDIRECTPLUG, (int)connexiony[mc] + ASI_DDRIVE_ELECDIRECTPLUG);
									MoveToEx_(angle, (int)connexionx[mc] - 7, (int)connexiony[mc] - 7);
									LineTo_(angle, (int)connexionx[mc] + 7, (int)connexiony[mc] + 7);
								}
							}

							switch (connexiontype[mc])
							{
								case 1:
									selectobject(connexionpneupen);
									break;
								case 2:
									selectobject(connexionelecpen);
									break;
								case 3:
									selectobject(connexionhydrpen);
									break;
							}
							drawbrushcolor = 0;
							// The brush is reset so the port dot is drawn with colour 0 as its
							// fill.
							Ellipse_(angle, (int)connexionx[mc] - 4, (int)connexiony[mc] - 4, (int)connexionx[mc] + 4, (int)connexiony[mc] + 4);

						}
						curd2d.cook(1, val);
					}
					if (curd2d != null)
					{
						// While running, the markers are visible only on selected objects; while
						// stopped, they are visible on all objects.
						if (runing)
						{
							curd2d.gameObject.SetActive(IsSelectedObject((uint)val));
						}
						else
						{
							curd2d.gameObject.SetActive(true);
						}
					}
				}
			}
			// gpleaseredraw counts down by one per frame until it reaches 0.
			if (gpleaseredraw > 0) gpleaseredraw--;
		}
		/// <summary>
		/// select a GDI object instance
		/// </summary>
		/// <param name="o">a gdiobj instance</param>
		public void selectobject(gdiobj o)
		{
			SelectObject(o);
		}
		/// <summary>
		/// select a GDI object instance, it should be a pen or a brush
		/// </summary>
		/// <param name="o">a gdiobj instance</param>
		public void SelectObject(gdiobj o)
		{
			// Type 1 sets the pen style and colour, type 2 sets the brush colour, and any other
			// type changes nothing.
			switch (o.type)
			{
				case 1://pen
					drawpenstyle = o.style;
					drawpencolor = o.value;
					break;
				case 2://brush
					drawbrushcolor = o.value;
					break;
			}
		}
		/// <summary>
		/// test one GDI object
		/// </summary>
		/// <param name="o">a gdiobj instance</param>
		/// <returns>the gdiobj tested</returns>
		public gdiobj GetStockObject(gdiobj o)
		{
			// Returns its argument unchanged.
			return o;
		}
		/// <summary>
		/// draw a chord shape
		/// </summary>
		/// <param name="modifier">The transform modifier</param>
		/// <param name="x1">ellipse containing the curve first origin point x coordinate</param>
		/// <param name="y1">ellipse containing the curve first origin point y coordinate</param>
		/// <param name="x2">ellipse containing the curve first end point x coordinate</param>
		/// <param name="y2">ellipse containing the curve first end point y coordinate</param>
		/// <param name="x3">first limit of the arc, x coordinate</param>
		/// <param name="y3">first limit of the arc, y coordinate</param>
		/// <param name="x4">second limit of the arc, x coordinate</param>
		/// <param name="y4">second limit of the arc, y coordinate</param>
		public void Chord_(int modifier, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
		{
			// Each coordinate is scaled only when that axis's scale from the modifier is nonzero.
			int scalex = getscalex(modifier);
			int scaley = getscaley(modifier);

			if (scalex != 0)
			{
				x1 = scale(x1, scalex);
			}
			if (scaley != 0)
			{
				y1 = scale(y1, scaley);
			}
			if (scalex != 0)
			{
				x2 = scale(x2, scalex);
			}
			if (scaley != 0)
			{
				y2 = scale(y2, scaley);
			}
			if (scalex != 0)
			{
				x3 = scale(x3, scalex);
			}
			if (scaley != 0)
			{
				y3 = scale(y3, scaley);
			}
			if (scalex != 0)
			{
				x4 = scale(x4, scalex);
			}
			if (scaley != 0)
			{
				y4 = scale(y4, scaley);
			}
			// Bits 0-1 of the modifier give quarter turns. Case 1 maps (x,y) to (-y,x), so (3,5)
			// becomes (-5,3); case 2 maps it to (-x,-y); case 3 maps it to (y,-x).
			switch (modifier & 3)
			{
				case 0:
					break;
				case 1:
					int t00 = x1;
					x1 = -y1;
					y1 = t00;

					int t01 = x2;
					x2 = -y2;
					y2 = t01;

					int t02 = x3;
					x3 = -y3;
					y3 = t02;

					int t03 = x4;
					x4 = -y4;
					y4 = t03;

					break;
				case 2:
					x1 = -x1;
					y1 = -y1;

					x2 = -x2;
					y2 = -y2;

					x3 = -x3;
					y3 = -y3;

					x4 = -x4;
					y4 = -y4;
					break;
				case 3:
					int t30 = x1;
					x1 = y1;
					y1 = -t30;

					int t31 = x2;
					x2 = y2;
					y2 = -t31;

					int t32 = x3;
					x3 = y3;
					y3 = -t32;

					int t33 = x4;
					x4 = y4;
					y4 = -t33;

					break;
			}
			Chord(x1, y1, x2, y2, x3, y3, x4, y4, modifier);
		}
		/// <summary>
		/// Just a Chord_ (), a chord without any zoom
		/// </summary>
		public void Chord(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int rotation = 0)
		{
			// Coordinates are multiplied by screencoef per axis, and the modifier is passed on as
			// the rotation.
			curd2d.addChord(x1 * draw2d.screencoef.x, y1 * draw2d.screencoef.y,
							x2 * draw2d.screencoef.x, y2 * draw2d.screencoef.y,
							x3 * draw2d.screencoef.x, y3 * draw2d.screencoef.y,
							x4 * draw2d.screencoef.x, y4 * draw2d.screencoef.y,
							Color32fromint(drawpencolor), defaultthickness, rotation);
		}
		/// <summary>
		/// draw a ellipse shape
		/// </summary>
		/// <param name="modifier">The transform modifier</param>
		public void Ellipse_(int modifier, int x1, int y1, int x2, int y2)
		{
			int scalex = getscalex(modifier);
			int scaley = getscaley(modifier);

			if (scalex != 0)
			{
				x1 = scale(x1, scalex);
			}
			if (scaley != 0)
			{
				y1 = scale(y1, scaley);
			}
			if (scalex != 0)
			{
				x2 = scale(x2, scalex);
			}
			if (scaley != 0)
			{
				y2 = scale(y2, scaley);
			}

			// Uses the same quarter-turn mapping as Chord_, applied to both corners.
			switch (modifier & 3)
			{
				case 0:
					break;
				case 1:
					int t00 = x1;
					x1 = -y1;
					y1 = t00;

					int t01 = x2;
					x2 = -y2;
					y2 = t01;

					break;
				case 2:
					x1 = -x1;
					y1 = -y1;

					x2 = -x2;
					y2 = -y2;
					break;
				case 3:
					int t30 = x1;
					x1 = y1;
					y1 = -t30;

					int t31 = x2;
					x2 = y2;
					y2 = -t31;
					break;
			}
			Ellipse(x1, y1, x2, y2);
		}
		/// <summary>
		/// draw a rectangle shape
		/// </summary>
		/// <param name="modifier">The transform modifier</param>
		public void Rectangle_(int modifier, int x1, int y1, int x2, int y2)
		{
			int scalex = getscalex(modifier);
			int scaley = getscaley(modifier);

			if (scalex != 0)
			{
				x1 = scale(x1, scalex);
			}
			if (scaley != 0)
			{
				y1 = scale(y1, scaley);
			}
			if (scalex != 0)
			{
				x2 = scale(x2, scalex);
			}
			if (scaley != 0)
			{
				y2 = scale(y2, scaley);
			}

			switch (modifier & 3)
			{
				case 0:
					break;
				case 1:
					int t00 = x1;
					x1 = -y1;
					y1 = t00;

					int t01 = x2;
					x2 = -y2;
					y2 = t01;

					break;
				case 2:
					x1 = -x1;
					y1 = -y1;

					x2 = -x2;
					y2 = -y2;
					break;
				case 3:
					int t30 = x1;
					x1 = y1;
					y1 = -t30;

					int t31 = x2;
					x2 = y2;
					y2 = -t31;
					break;
			}
			Rectangle(x1, y1, x2, y2);
		}
		/// <summary>
		/// draw a roundrect
		/// </summary>
		/// <param name="modifier">The transform modifier</param>
		public void RoundRect_(int modifier, int x1, int y1, int x2, int y2, int dx, int dy)
		{
			int scalex = getscalex(modifier);
			int scaley = getscaley(modifier);

			if (scalex != 0)
			{
				x1 = scale(x1, scalex);
			}
			if (scaley != 0)
			{
				y1 = scale(y1, scaley);
			}
			if (scalex != 0)
			{
				x2 = scale(x2, scalex);
			}
			if (scaley != 0)
			{
				y2 = scale(y2, scaley);
			}

			// dx and dy pass through unscaled and unrotated; only the corners are transformed.
			switch (modifier & 3)
			{
				case 0:
					break;
				case 1:
					int t00 = x1;
					x1 = -y1;
					y1 = t00;

					int t01 = x2;
					x2 = -y2;
					y2 = t01;

					break;
				case 2:
					x1 = -x1;
					y1 = -y1;

					x2 = -x2;
					y2 = -y2;
					break;
				case 3:
					int t30 = x1;
					x1 = y1;
					y1 = -t30;

					int t31 = x2;
					x2 = y2;
					y2 = -t31;
					break;
			}
			RoundRect(x1, y1, x2, y2, dx, dy);
		}
		private Color32 Color32fromint(uint c)
		{
			// Alpha comes from bits 24-31, red from 16-23, green from 8-15 and blue from 0-7, each
			// masked with ASI_SCALEY_MASK.
			byte a = (byte)((c >> 24) & ASI_SCALEY_MASK);
			byte r = (byte)((c >> 16) & ASI_SCALEY_MASK);
			byte g = (byte)((c >> 8) & ASI_SCALEY_MASK);
			byte b = (byte)((c >> 0) & ASI_SCALEY_MASK);
			return new Color32(r, g, b, a);
		}
		private void Polylines(decimal[,] point, int len)
		{
			int i = 0;
			for (; i < len - 1; i++)
			{
				curd2d.addline((float)point[i, 0], (float)point[i, 1], (float)point[i + 1, 0], (float)point[i + 1, 1], Color32fromint(drawpencolor), defaultthickness);
			}
			// The closing segment joins the last point back to point 0, so len must be at least 1.
			curd2d.addline((float)point[i, 0], (float)point[i, 1], (float)point[0, 0], (float)point[0, 1], Color32fromint(drawpencolor), defaultthickness);
		}
		private void Polygon(decimal[,] point, int len)
		{
			curd2d.addpolygon(point, len, Color32fromint(drawpencolor), defaultthickness);
		}
		private void Rectangle(int x1, int y1, int x2, int y2)
		{
			// Both corners are multiplied by screencoef, and the shape uses the current pen and
			// brush.
			curd2d.addRect(x1 * draw2d.screencoef.x, y1 * draw2d.screencoef.y, draw2d.screencoef.x * x2, draw2d.screencoef.y * y2, Color32fromint(drawpencolor), Color32fromint(drawbrushcolor), defaultthickness);
		}
		/// <summary>
		/// Just a Ellipse_ (), an ellipse without any zoom
		/// </summary>
		public void Ellipse(int x1, int y1, int x2, int y2)
		{
			curd2d.addEllipse(x1 * draw2d.screencoef.x, y1 * draw2d.screencoef.y, x2 * draw2d.screencoef.x, y2 * draw2d.screencoef.y, Color32fromint(drawpencolor), Color32fromint(drawbrushcolor), defaultthickness);
		}
		/// <summary>
		/// Draw a line (combine MoveToEx_ and LineTo_)
		/// </summary>
		/// <param name="modifier">The transform modifier</param>
		public void DrawLine_(int modifier, int x1, int y1, int x2, int y2)
		{
			// Sets the current point, then draws from it.
			MoveToEx_(modifier, x1, y1);
			LineTo_(modifier, x2, y2);
		}
		public void MoveToEx_(int modifier, int x, int y)
		{
			int scalex = getscalex(modifier);
			int scaley = getscaley(modifier);

			if (scalex != 0)
			{
				x = scale(x, scalex);
			}
			if (scaley != 0)
			{
				y = scale(y, scaley);
			}

			switch (modifier & 3)
			{
				case 0:
					break;
				case 1:
					int t00 = x;
					x = -y;
					y = t00;
					break;
				case 2:
					x = -x;
					y = -y;
					break;
				case 3:
					int t30 = x;
					x = y;
					y = -t30;
					break;
			}
			// Only the current point gx, gy is set; nothing is drawn.
			gx = x;
			gy = y;
		}
		public void LineTo_(int modifier, int x, int y)
		{
			int scalex = getscalex(modifier);
			int scaley = getscaley(modifier);

			if (scalex != 0)
			{
				x = scale(x, scalex);
			}
			if (scaley != 0)
			{
				y = scale(y, scaley);
			}

			switch (modifier & 3)
			{
				case 0:
					break;
				case 1:
					int t00 = x;
					x = -y;
					y = t00;
					break;
				case 2:
					x = -x;
					y = -y;
					break;
				case 3:
					int t30 = x;
					x = y;
					y = -t30;
					break;
			}
			LineTo(x, y);
		}
		private void MoveToEx(int x, int y)
		{
			gx = x;
			gy = y;
		}
		private void LineTo(int x, int y)
		{
			// Draws from the current point, then moves it to the end, so consecutive LineTo_ calls
			// form a connected polyline.
			curd2d.addline(gx * draw2d.screencoef.x, gy * draw2d.screencoef.y, draw2d.screencoef.x * x, draw2d.screencoef.y * y, Color32fromint(drawpencolor), defaultthickness);
			gx = x;
			gy = y;
		}
	}
}
