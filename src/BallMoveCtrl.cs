/*
 * Maps screen positions onto a grid of four columns and three rows and moves three BallView
 * objects between its cells. Init must run first, because every other method uses the pixel
 * boundaries it derives from the screen size. RayHit and CheckBlend hide ba and bb and show bc in
 * their cell once both share one. HitCheck reverses this and places ba and bb in two cells around
 * bc. GetTouchHitBall picks which view a touch takes.
 */
using UnityEngine;

public class BallMoveCtrl {
	const int offsetY = 33;

	BallView ba;
	BallView bb;
	BallView bc;

	int ScrenWidthHalf;
	int screenCellPix;

	int y1;
	int y2;
	
	int x1;
	int x2;
	int x3;

	static BallMoveCtrl _instance;
	public BallMoveCtrl() {}

	public void Init (BallView _ba, BallView _bb, BallView _bc) {
		ba = _ba;
		bb = _bb;
		bc = _bc;

		// One cell is a quarter of the screen height on both axes; a height of 800 gives 200
		// pixels.
		screenCellPix = Screen.height / 4;

		ScrenWidthHalf = Screen.width / 2;

		// With height 800, y1 = 400+100+33 = 533 and y2 = 333; the row bands sit around a centre
		// shifted by offsetY.
		y1 = Screen.height/2 + screenCellPix/2 + offsetY;
		y2 = Screen.height/2 - screenCellPix/2 + offsetY;

		// With width 1200 and cells of 200, the column boundaries are 400, 600 and 800.
		x1 = ScrenWidthHalf - screenCellPix;
		x2 = ScrenWidthHalf;
		x3 = ScrenWidthHalf + screenCellPix;
	}

	public int GetHitIndex() {
		return LocerData.GetCellIndex(GetCellPosition(new Vector2(Input.mousePosition.x,Input.mousePosition.y)));
	}

	public void RayHit(){
		Vector2 cellpos = GetCellPosition(new Vector2(Input.mousePosition.x,Input.mousePosition.y));

		int index = LocerData.GetCellIndex(cellpos);
		
		// Distances are measured in cell units, because both positions come from GetCellPosition's
		// column and row numbers.
		float am = Vector2.Distance(ba.data.position,cellpos);
		float bm = Vector2.Distance(bb.data.position,cellpos);

		if(am == 0 && bm != 0) {
			bb.SetLocIndex(index, true);
		}

		if(bm == 0 ) {
			if(am != 0) {
				ba.SetLocIndex(index, true);
			}
		}
		else if(am != 0 && bm != 0) {
			// On a tie, the ball with the smaller y moves when they share a column, and the one
			// with the smaller x when they share a row.
			if(am == bm) {
				if(ba.data.position.x == bb.data.position.x) {
					if(ba.data.position.y < bb.data.position.y) {
						ba.SetLocIndex(index, true);
					}
					else {
						bb.SetLocIndex(index, true);
					}
				}
				else if (ba.data.position.y == bb.data.position.y) {
					if(ba.data.position.x < bb.data.position.x) {
						ba.SetLocIndex(index, true);
					}
					else {
						bb.SetLocIndex(index, true);
					}
				}
				else if(ba.data.position.y < bb.data.position.y) {
					ba.SetLocIndex(index, true);
				}
				else {
					bb.SetLocIndex(index, true);
				}
			}
			else if(am < bm) {
				ba.SetLocIndex(index, true);
			}
			else {
				bb.SetLocIndex(index, true);
			}
		}
		// This runs after the move so a click that lands both balls in one cell swaps them for bc.
		if(ba.data.cellIndex == bb.data.cellIndex) {
			ba.Hide();
			bb.Hide();
			bc.SetLocIndex(index, true);
			bc.Show();
		}
		else {
			ba.Show();
			bb.Show();
			bc.Hide();
		}
	}

	public void CheckBlend() {
		// A touchId of -1 on both means neither is held, so no drag is interrupted.
		if(ba.data.cellIndex == bb.data.cellIndex && ba.touchId == -1 && bb.touchId == -1) {
			AchievementManager.GetInstance().AddProgress("f", 1);
			ba.Hide();
			bb.Hide();
			bc.SetLocIndex(ba.data.cellIndex, true);
			bc.Show();
			if (Guide.isGuide && Guide.Instance.guideIndex == 2) {
				Guide.Instance.MoveComplete();
			}
		}
	}

	public void HitCheck() {
		if(bc.isShow) {	
			GameScene.instance.ClearAllBallOvers();
			if(bc.touchId != -1 ) {
				bc.StopTouch();
			}
			ba.Show();
			bb.Show();
			bc.Hide();
			int index = bc.data.cellIndex;
			// These six cells map to fixed pairs; any other index n gives n-1 and n+1, so 6 yields
			// 5 and 7.
			if(index == 1) {
				ba.SetLocIndex(5, true);
				bb.SetLocIndex(2, true);
			}
			else if(index == 4) {
				ba.SetLocIndex(3, true);
				bb.SetLocIndex(8, true);
			}
			else if(index == 9) {
				ba.SetLocIndex(5, true);
				bb.SetLocIndex(10, true);
			}
			else if(index == 12) {
				ba.SetLocIndex(11, true);
				bb.SetLocIndex(8, true);
			}
			else if(index == 5) {
				ba.SetLocIndex(1, true);
				bb.SetLocIndex(9, true);
			}
			else if(index == 8) {
				ba.SetLocIndex(4, true);
				bb.SetLocIndex(12, true);
			}
			else {
				ba.SetLocIndex(index - 1, true);
				bb.SetLocIndex(index + 1, true);
			}
		}
	}

	public Vector2 GetCellPosition(Vector2 pos) {
		Vector2 cellpos = Vector2.zero;
		// Row 0 is y at or above y1, row 1 lies strictly between, and row 2 is y at or below y2.
		if(pos.y > y2 && pos.y < y1) {
			cellpos.y =1f;
		}
		else if (pos.y <= y2) {
			cellpos.y = 2f;
		}
		// Here x equal to x2 falls into column 1.
		if (pos.x > x2) {
			if(pos.x > x3) {
				cellpos.x = 3f;
			}
			else {
				cellpos.x = 2f;
			}
		}
		else if (pos.x < x1) {
			cellpos.x = 0f;
		}
		else {
			cellpos.x = 1f;
		}
		return cellpos;
	}

	public BallView GetTouchHitBall(Vector2 pos) {
		Vector2 cellpos = Vector2.zero;
		 if(pos.y > y2 && pos.y < y1) { 
			cellpos.y =1f;
		 }
		 else if (pos.y <= y2) {
			cellpos.y = 2f;
		 }



		if (pos.x > x2) {
			// Touches more than one cell beyond the outer boundaries, such as x above 1000 or
			// below 200 in the example, hit nothing.
			if(pos.x > x3 + screenCellPix) {
				return null;
			}
			else if(pos.x > x3) {
				cellpos.x = 3f;
			}
			else {
				cellpos.x = 2f;
			}
		}
		else {
			if (pos.x < x1-screenCellPix) {
				return null;
			}
			else if (pos.x < x1) {
				cellpos.x = 0f;
			}
			else {
				cellpos.x = 1f;
			}
		}

		int index = LocerData.GetCellIndex(cellpos);
		if(bc.isShow) {
			if(bc.touchId == -1) {
				return bc;
			}
			else if(index == bc.data.cellIndex) {
				AchievementManager.GetInstance().AddProgress("g", 1);
				ba.StartMove(bc.touchId, pos);
				ba.Show();
				bc.Hide();
				bc.EndTouch(pos);
				bb.Show();
				return bb;
			}
		}
		else {
			// Only a ball whose phase is None can be picked.
			if(ba.data.cellIndex == index && ba.phase == BallView.TouchPhase.None) {
				return ba;
			}
			else if(bb.data.cellIndex == index && bb.phase == BallView.TouchPhase.None) {
				return bb;
			}
		}
		return null;
	}

	public static BallMoveCtrl GetInstance () {
		if(_instance == null) {
			_instance = new BallMoveCtrl();
		}
		return _instance;
	}
}
