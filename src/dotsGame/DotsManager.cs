/*
 * Runs a connect-the-dots game. Each DotPicture indexes its dots by point number and by their
 * geometry's instance ID, and records which of its defined connections have been drawn.
 * DotsManager's state machine sets up all pictures, shows one, then loops between waiting for a
 * press, dragging a line from a first dot (DrawA) and snapping it to a valid second dot (DrawB).
 * Raycast hits arrive as collider instance IDs, which DotPicture turns into point numbers before
 * matching connections. When every connection is made, the lines are animated and the next picture
 * or the win state follows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
namespace dotsGame{
	/// <summary>
	/// A sprite shown once all its requiredConnections are drawn; HideSprites turns it off again.
	/// </summary>
	[Serializable]
	public class DrawnImage{
		public List<Connections> requiredConnections;
		
		public SpriteRenderer sprite;
	}
	[Serializable]
	public class DotPicture{
		public string Name = "pic unnamed";
		private Dictionary<int,DotPoint> dotIdxNum = new Dictionary<int, DotPoint>();
		/// <summary>
		/// Maps a dot's geometry instance ID, which is what raycasts report, to the dot.
		/// </summary>
		private Dictionary<int,DotPoint> dotIdxGeo = new Dictionary<int, DotPoint>();
		
		public Transform picParent;
		
		public List<Connections> connections;
		public List<DrawnImage> images;
		public List<DotPoint> dots;

		public int numConnectionsMade;
		/// <summary>
		/// ConnectionMade counts every call, so the same connection must not be recorded twice;
		/// IsTargetDotValid prevents that during play.
		/// </summary>
		public bool IsConnComplete{ get{ return numConnectionsMade == connections.Count;}}
		OneToMany<int,Connections> connectionIdx;// key is dot.pointNum

		/// <summary>
		/// Made connections, filed under both endpoint point numbers; ConnectsAvail counts the
		/// entries per dot.
		/// </summary>
		OneToMany<int,Connections> connectsMade;
		List<int> connectsMadeHash;
		/// <summary>
		/// Must run before the other members are used, since connectsMadeHash and both connection
		/// indexes start null; Dictionary.Add throws if two dots share a pointNum or geometry.
		/// </summary>
		public void InitData(){
			dotIdxNum = new Dictionary<int, DotPoint>();
			dotIdxGeo = new Dictionary<int, DotPoint>();
			connectsMadeHash = new List<int>();
			foreach(var dot in dots){
				dotIdxNum.Add(dot.pointNum,dot);// dictionary of dots, key is number;	
				dotIdxGeo.Add(dot.geo.GetInstanceID(),dot);
				Debug.Log ("Num:" + dot.pointNum + " Inst:" + dot.geo.GetInstanceID());
			}

			connectionIdx = new OneToMany<int,Connections>();
			connectsMade = new OneToMany<int,Connections>();
			// Each connection is filed under both endpoints so a lookup by either dot finds it.
			foreach(var cn in connections){
				connectionIdx.Add(cn.a,cn);
				connectionIdx.Add(cn.b,cn);
			}

			foreach(var image in images){
				image.sprite.enabled = false;	
			}

			picParent.gameObject.SetActive(false);
		}
		
		public void ConnectionMade(Connections con){
			connectsMade.Add(con.a,con);
			connectsMade.Add(con.b,con);
			connectsMadeHash.Add(con.hashF);
			connectsMadeHash.Add(con.hashR);
			numConnectionsMade++;
			
		}
		/// <summary>
		/// Converts two instance IDs to point numbers and records the defined connection joining
		/// them in either direction; First throws if they share none.
		/// </summary>
		public void ConnectionMade(int a, int b){
			var first = DotFromInstance(a).pointNum;
			var secc = DotFromInstance(b).pointNum;
			var q = from con in connections
				    where ((con.a == first) || (con.a == secc))&&
						((con.b == first) || (con.b == secc))
					select con;
			ConnectionMade(q.First());
		}
		/// <summary>
		/// Expects a point number; a dot with two made connections, say to dots 3 and 5, returns
		/// false, while a dot with none returns true.
		/// </summary>
		public bool ConnectsAvail(int dotID){
			List<Connections> connsFromDot = null ;
			if(connectsMade.TryGet(dotID,out connsFromDot)){
				if(connsFromDot.Count >= 2){
					return false;
				}
			}
			
			return true;
		}
		public Connections ConnFromInstance(int a, int b){
			var first = DotFromInstance(a).pointNum;
			var secc = DotFromInstance(b).pointNum;
			var q = from con in connections
				where ((con.a == first) || (con.a == secc))&&
					((con.b == first) || (con.b == secc))
					select con;
			return q.First();
		}
		/// <summary>
		/// Throws KeyNotFoundException for an instance ID that is not one of this picture's dots.
		/// </summary>
		public DotPoint DotFromInstance(int instance){
			return dotIdxGeo[instance];
		}
		
		/// <summary>
		/// Searching only the first dot's made connections is enough, because each is filed under
		/// both ends.
		/// </summary>
		public bool IsConnMade(int a, int b){
			var first = DotFromInstance(a).pointNum;
			var secc = DotFromInstance(b).pointNum;
			List<Connections> conns = null ;
			if(connectsMade.TryGet(first,out conns)){
				var q = from con in conns
					where ((con.a == first) || (con.a == secc))&&
						((con.b == first) || (con.b == secc))
						select con;
				if(q.Count() > 0) return true;
			}
			return false;
		}
		
		/// <summary>
		/// For a defined connection (2,7), dragging 2 to 7 or 7 to 2 is valid until it is made.
		/// </summary>
		public bool IsTargetDotValid(int source, int dest){
			var s = DotFromInstance(source);
			var d = DotFromInstance(dest);
			if(IsConnMade(source, dest)) return false;
			List<Connections> conns = null; 
			
			if(connectionIdx.TryGet(d.pointNum,out conns)){
				foreach(var conn in conns){
					if( s.pointNum == conn.a || s.pointNum == conn.b ) // the dots are connectable！
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Every required hashF must be among the stored hashes; an image with no required
		/// connections counts as complete.
		/// </summary>
		public bool IsConnMade(DrawnImage img){
			bool b =  true;
			foreach(var con in img.requiredConnections){
				if(!connectsMadeHash.Contains(con.hashF)) b = false;
			}
			return b;
		}
	}

	public class DotsManager : MonoBehaviour {
		public FiniteStateMachine<DotsManager> gameState;
		
		List<GameObject> oldLines = new List<GameObject>();
		/// <summary>
		/// Finished lines keyed by their connection's hashF, so AnimateList can find each line in
		/// connection order.
		/// </summary>
		Dictionary<int,GameObject> lineHash = new Dictionary<int, GameObject>();
		public List<ParticlePlayer> particleTypes = new List<ParticlePlayer>();
		
		public List<DotPicture> pictureList;
		
		public int pictureIndex;

		DrawLine drawLine;
		public LineRenderer line;
		public DotPicture currentPic;
		public Animator sheetAnim;
		public Element animToPlay;
		public GameObject zoomIn;
		public Sequence lineConnect;
		public Sequence pictureComplete;
		
		public float endOfPageDelay = 1f;
		public float endOfPageLineDelay = 1f;
		public float swipeInAnimLen = 1f;
		public float swipeOutAnimLen = 1f;
		public float rewardAnimLen = 2f;
		public float winAnimZoom = 3f;
		public float lineZPos = -20f;

		
		#region Input & Hit
		Ray ray;
		RaycastHit hit;
		int id  = -1;

		/// <summary>
		/// Returns true only while the left button is held and the ray hits a collider other than
		/// the one last reported, so dragging over one dot fires once.
		/// </summary>
		public bool HitCheck(out int geo){
			if(Input.GetMouseButton(0)){
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit)){
					var temp = hit.collider.gameObject.GetInstanceID();
					if(temp != id){
						id = temp;
						geo = id;
						return true;
					}
				}
			}
			geo = id;
			return false;
		}

		public Vector3 MouseToWorld(){
			return Camera.main.ScreenToWorldPoint(Input.mousePosition);	
		}
		/// <summary>
		/// Lets the next press report a hit even on the dot touched last.
		/// </summary>
		public void ResetID(){
			id = -1;
		}
		#endregion
		// Use this for initialization
		void Start () {
			drawLine = GetComponent<DrawLine>();
			gameState = new FiniteStateMachine<DotsManager>(this);
			gameState.ChangeState(new GameDataSetup());
		}
		
		// Update is called once per frame
		void Update () {
			gameState.Update();
		}
		
		public void ShowSprites(){
			foreach(var image in currentPic.images){
				if(currentPic.IsConnMade(image)) image.sprite.enabled = true;
			}
		}
		
		public void HideSprites(){
			foreach(var image in currentPic.images){
				image.sprite.enabled = false;	
			} 
		}
		
		/// <summary>
		/// Also empties lineHash so the next picture's hashF keys can be added afresh.
		/// </summary>
		public void DestroyOldLines(){
			foreach(var line in oldLines){
				Destroy(line);
			}
			oldLines.Clear();
			lineHash.Clear();
		}

		#region states
		/// <summary>
		/// Prepares every picture once, then shows the one at pictureIndex.
		/// </summary>
		public class GameDataSetup: FSMState<DotsManager>{
			public override void Init ()
			{
				print ("Init game Data");
				// Setup Empty DotPictures
				foreach( var pic in owner.pictureList){
					pic.InitData();
				}
				

				owner.gameState.ChangeState(new DotsManager.SetupNextPicture());
				
				
			}
		}

		public class WaitForDown : FSMState<DotsManager>{
			public override void Init ()
			{
				owner.ResetID();
				// A completed picture schedules the page change after endOfPageDelay and, at 0.5
				// seconds, a 1.5-second colour sweep over its lines.
				if(owner.currentPic.IsConnComplete){
					AddDelay(owner.endOfPageDelay, ()=>owner.gameState.ChangeState(new FinishedPicture()));
					AddDelay(0.5f, ()=>owner.drawLine.AnimateList(owner.lineHash,owner.currentPic.connections,1.5f));
				}

				// Removes a line left by a released drag; DrawB clears owner.line first so
				// finished lines survive.
				if(owner.line != null){
					Destroy(owner.line.gameObject);
				}
			}
			public override void Update ()
			{
				int geo = 0;
				if(owner.HitCheck(out geo)){
					// Throws if the press lands on a collider that is not a dot of the current
					// picture.
					var dotnum = owner.currentPic.DotFromInstance(geo).pointNum;
					
					if(owner.currentPic.ConnectsAvail(dotnum)){
						var next = new DrawA();
						next.instanceID = geo;
						owner.gameState.ChangeState(next);
					}
				}
			}
		}
		
		/// <summary>
		/// The line starts at the pressed dot and follows the mouse at depth lineZPos until a valid
		/// second dot is hit or the button is released.
		/// </summary>
		public class DrawA: FSMState<DotsManager>{
			public int instanceID;
			
			LineRenderer line;
			public override void Init ()
			{
				owner.line = owner.drawLine.CreateLine(owner.currentPic.picParent);
				line = owner.line;
				owner.oldLines.Add(line.gameObject);
				var dot = owner.currentPic.DotFromInstance(instanceID);
				line.SetPosition(0,dot.geo.transform.position);
				dot.player.Play();
				LineToMouse();
				
				owner.lineConnect.Play();
			}
			
			void LineToMouse(){
				line.SetPosition(1,owner.MouseToWorld().UpZ(owner.lineZPos));
			}
			
			public override void Update ()
			{
				int geoNum = 0;
				
				// The geoNum != instanceID check stops the starting dot counting as its own
				// target.
				if(owner.HitCheck(out geoNum)&&
				   geoNum != instanceID &&
				   owner.currentPic.IsTargetDotValid(instanceID,geoNum))
				{
					var next = new DrawB();
					next.instanceID = geoNum;
					next.otherInstanceID = instanceID;
					owner.gameState.ChangeState(next);
					
					var con = owner.currentPic.ConnFromInstance(geoNum,instanceID);
					// Add throws if this hashF is already a key for the page.
					owner.lineHash.Add(con.hashF,line.gameObject);
					
				}else{
					 
					LineToMouse();
					if(!Input.GetMouseButton(0)){
						owner.gameState.ChangeState(new MouseUp());
					}
				}
				
				
			}
		}

		
		public class DrawB: FSMState<DotsManager>{
			public int instanceID;
			public int otherInstanceID;
			public override void Init ()
			{
				var dot =  owner.currentPic.DotFromInstance(instanceID);
				var v = dot.geo.transform.position;
				dot.player.Play();
				// Recorded before ShowSprites so an image whose last needed connection this was
				// appears now.
				owner.currentPic.ConnectionMade(instanceID, otherInstanceID);
				owner.line.SetPosition(1,v);
				owner.drawLine.AnimateLine(owner.line.gameObject);
				
				// Keeps WaitForDown.Init from destroying the finished line.
				owner.line = null;
				owner.ShowSprites();
				owner.gameState.ChangeState(new WaitForDown());

				owner.lineConnect.Play();
			}
		}
		
		public class MouseUp : FSMState<DotsManager>{
			public override void Init ()
			{
				owner.gameState.ChangeState(new WaitForDown());
			}

		}
		public class FinishedPicture:FSMState<DotsManager>{
			public override void Init ()
			{
				AddDelay(owner.endOfPageLineDelay, ()=>{owner.DestroyOldLines();});

				owner.sheetAnim.SetBool("Slide",false);
				owner.pictureIndex ++;
				// Past the last picture the game goes to Win instead of indexing beyond the list.
				if(owner.pictureList.Count == owner.pictureIndex){
					AddDelay(owner.endOfPageLineDelay, ()=>{owner.gameState.ChangeState(new Win());});

				}else{
					// With the defaults (swipeOutAnimLen 1, rewardAnimLen 2), animToPlay starts at
					// 1 second and the next picture is set up at 3 seconds.
					AddDelay(owner.swipeOutAnimLen + owner.rewardAnimLen, ()=>{owner.gameState.ChangeState(new SetupNextPicture());});
					AddDelay(owner.swipeOutAnimLen, ()=>{owner.animToPlay.Play();});

					owner.pictureComplete.Play();
				}
			}
		}
		public class SetupNextPicture :FSMState<DotsManager>{
			public override void Init ()
			{
				// currentPic may be unset on the first call.
				if(owner.currentPic != null && owner.currentPic.picParent != null){
					owner.currentPic.picParent.gameObject.SetActive(false);
				}
				owner.currentPic = owner.pictureList[owner.pictureIndex];
				
				owner.HideSprites();
				owner.currentPic.picParent.gameObject.SetActive(true);
				
				owner.sheetAnim.SetBool("Slide",true);
				
				AddDelay(owner.swipeInAnimLen, ()=>{owner.gameState.ChangeState(new WaitForDown());});
			}
			public override void Update ()
			{
			}
		}
		
		public class Win: FSMState<DotsManager>{
			public override void Init ()
			{
				owner.animToPlay.Play();
				// After winAnimZoom seconds, zoomIn scales to 1.5 on x and y over 4 seconds.
				AddDelay(owner.winAnimZoom,()=>LeanTween.scale(owner.zoomIn, new Vector3(1.5f,1.5f,1),4));
			}
		}
		#endregion
	}
}
