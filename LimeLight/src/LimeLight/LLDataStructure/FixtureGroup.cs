using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace LimeLight.LLDataStructure {
	/// <summary>
	/// defines a group of fixtures.
	/// The MostSelected index is the last one selected in the group.
	/// Currently only one MostSelected "selector" is supported, 
	/// however, in the future each tab may handle its own mostSelectedFixt index.
	/// </summary>
	public class fixtureGroup : Fixture2, IEnumerable, IComparable, IAttributeSource {
		private List<FixtureItem> members = new List<FixtureItem>();

		private List<Channel> attribs = new List<Channel>();
		public static readonly string ClassTagStatic = StringDecoder.DecryptString(-580243905);

		//--- EVENT Declerations
		private EventHandler membersChanged;
		private EventHandler guiUpdateRequired;
		//---

		private int mostSelIndex = 0;
		public int xMax = 0;
		public int yMax = 0;

		private bool blackOut = false;
		private bool flash = false;

		public event System.EventHandler MembersChanged {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { membersChanged += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { membersChanged -= value; }
		}
		public event System.EventHandler GuiUpdateRequired {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { guiUpdateRequired += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { guiUpdateRequired -= value; }
		}

		public fixtureGroup(double id) : this(id, string.Empty) {
		}

		public fixtureGroup(double id, string name) : base(id, name) {
			elementName = ClassTagStatic;
		}

		/// <summary>
		/// Create a fixture group from XML markup - typically this is from an LSG file.
		/// </summary>
		/// <param name="n"></param>
		public fixtureGroup(XmlNode n, float showVersion) : base(AppController.ActiveProject().GetNextFixtureGroupNumber()) {
			// If the base element fails to parse, the group is left empty with its default
			// selection.
			if (!ReadXml(n, showVersion)) {
				return;
			}

			foreach(XmlNode node in n.ChildNodes) {
				if (node.Name == FixtureItem.ElementName) {
					addWithPos(new FixtureItem(node));
				} else if (node.Name == "MostSel") {
					// A MostSel value that does not parse leaves mostSelIndex at 0; an
					// out-of-range value is corrected later by mostSelFixture.
					Int32.TryParse(node.InnerText, out mostSelIndex);
				}
			}
		}

		/// <summary>
		/// Returns the id and name of the group
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			return GetLevel().ToString() + "/" + GetDisplayName();
		}

		/// <summary>
		/// Add a member to the group. Will overwrite an existing member if it exists. Will be
		/// sure to leave any previously selected index selected.
		/// </summary>
		/// <param name="toAdd"></param>
		public void addWithPos(FixtureItem toAdd) {
			addWithPos(toAdd, true);
		}

		/// <summary>
		/// As above, but there is a flag to suppress any events that addWithPos fires off.
		/// </summary>
		/// <param name="toAdd"></param>
		/// <param name="fireEvent"></param>
		public void addWithPos(FixtureItem toAdd, bool fireEvent) {
			try {
				if(toAdd.Fixture == null) {
					return;
				}

				// A fixture already in the group is replaced in place, keeping its index and the
				// selected index; only a new fixture grows the bounds and attribute set.
				int index = getFixtureIndex(toAdd.Fixture.FixtureId);
				if(index < 0) {
					members.Add(toAdd);
					locationToFGGroup(toAdd);
				} else {
					members[index] = toAdd;
				}

				attribsToFGroup(toAdd.Fixture);  //Add this fixtures attributes to the group's attribute set
				
				if(this.membersChanged != null) {
					if(fireEvent)
						membersChanged(this, new EventArgs());
				}
			} catch(Exception ex) {
				// Any failure while adding is logged and swallowed, so callers get no exception
				// and the group may be left unchanged.
				AppController.TryLog(this, ex.Message, "Info parse");
			}
		}
		
		/// <summary>
		/// Get a member at a require postion in this group
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		public FixtureItem getWithPos(int n) {
			return members[n];
		}

		/// <summary>
		/// Creates a complete duplicate of this group. Note that gf_list has no reference to the
		/// original gf_list, hence this group provides no reflection of the original gf_list.
		/// </summary>
		/// <returns></returns>
		public fixtureGroup Clone() {
			// The copy shares the same FixtureItem and Channel objects as this group, so
			// only the lists are new; event subscribers, blackout and flash state are not carried
			// over.
			fixtureGroup cth = new fixtureGroup(GetLevel());
			base.CopyTo(cth);

			//start copying all the nodes, links etc...
			cth.members.AddRange(members);
			cth.attribs.AddRange(attribs);
			cth.mostSelIndex = mostSelIndex;
			cth.xMax = xMax;
			cth.yMax = yMax;

			return cth;
		}

		private void locationToFGGroup(FixtureItem pnode) {
			Fixture f = pnode.Fixture;
			//get the max coordinates of Fixtures in this group			
			if(pnode.GetX() > xMax) xMax = pnode.GetX();
			if(pnode.GetY() > yMax) yMax = pnode.GetY();

			for(int i = 0; i < f.AttribCount; i++) {
				Channel a = f.GetAttrib(i);
				// attribs is kept sorted so BinarySearch can find an existing attribute; the
				// complement ~r of a miss is the insertion point, e.g. -3 gives index 2, and
				// duplicates are skipped.
				int r = attribs.BinarySearch(a);
				if(r < 0) {
					attribs.Insert(~r, a);
				}
			}
		}

		private void attribsToFGroup(Fixture f) {
		}

		/// <summary>
		///  Return the number of fixtureLocs in this group.
		/// </summary>
		public int fixtureCount { get { return members.Count; } }

		/// <summary>
		/// Remove the fixtures at specified index from this group
		/// </summary>
		/// <param name="index"></param>
		public void removeFixtureAt(int index) {
			// Only the upper bound is checked here; a negative index falls through to
			// List.RemoveAt, which throws its own exception.
			if(index >= members.Count) {
				throw new LightingException("Fixture Group: fixture index out of range");
			}
			
			FixtureItem p = members[index];
			members.RemoveAt(index);
			
			// Keeps the selection on the same fixture after removal: removing the selected member
			// resets it to the first, removing an earlier one shifts it down by one.
			if(mostSelIndex == index) {
				mostSelIndex = 0;
			} else if( mostSelIndex > index ) {
				mostSelIndex--;
			}

			attribsToFGroup(p.Fixture);

			if(membersChanged != null) {
				membersChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Remove all occurances of the fixture from this fixture group.  There should only ever be
		/// one occurance of a fixture in a group, however this implementation deviates from that.
		/// </summary>
		/// <param name="fid"></param>
		public void removeFixture(int fid) {
			removeFixture(fid, true);
		}

		/// <summary>
		/// As above, but there is a flag to suppress any events that removeFixture fires off.
		/// </summary>
		/// <param name="fid"></param>
		/// <param name="fireEvents"></param>
		public void removeFixture(int fid, bool fireEvent) {
			bool fired = false;
			for(int i = 0; i < members.Count; i++) {
				Fixture gf = members[i].Fixture;
				if(gf.FixtureId == fid) {
					removeFixtureAt(i);
					// Steps back because removeFixtureAt shifted the following members down into
					// slot i.
					i--;
					fired = true;
				}
			}
			// removeFixtureAt already raises MembersChanged for each removal, so with fireEvent
			// true listeners hear one event per removal plus this final one.
			if(membersChanged != null) {
				if(fired) {
					if(fireEvent)
						membersChanged(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Clears all data from the fixture group and if fireEvents is true, call Blah on
		/// both the group's and the globals EventChanged events. Note that when the group is destroyed
		/// in Globals, FireEvents is fase.
		/// </summary>
		/// <param name="fireEvents"></param>
		public void Clear(bool fireEvents) {
			List<FixtureItem> toRemove = new List<FixtureItem>();
			toRemove.AddRange(members);
			members.Clear();
			attribs.Clear();
			
			foreach(FixtureItem p in toRemove) {
				attribsToFGroup(p.Fixture);
			}
			if( membersChanged != null ) {
				if( fireEvents ) {
					membersChanged( this, new EventArgs() );
				}
			}
		}

		/// <summary>
		/// Get the fixture index i in this group
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public Fixture getFixtureAt(int index) {
			if(index >= members.Count) {
				throw new LightingException("Fixture Group: fixture index out of range");
			}
			return members[index].Fixture;
		}

		/// <summary>
		/// Get the fixture based on its id field, which is different to its index
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Fixture getFixture(int fid) {
			Fixture found = null;
			
			try {
				foreach (FixtureItem i in members) {
					if (i.Fixture.FixtureId == fid) {
						found = i.Fixture;
						break;
					}
				}
			} catch(InvalidOperationException) {
				//catch exception here (collection modified) and just try again.
				//this happens when fixtures are being added and removed quickly, as with
				//the dimmer gui.
				found = getFixture(fid);
			}
			return found;
		}

		/// <summary>
		/// Get the index number of a fixture by id.
		/// </summary>
		/// <param name="fid"></param>
		/// <returns></returns>
		public int getFixtureIndex(int fid) {
			int arrayPosition = 0;
			foreach (FixtureItem i in members) {
				if(i.Fixture.FixtureId == fid) {
					return arrayPosition;
				}
				arrayPosition++;
			}
			return -1;
		}

		/// <summary>
		/// A collection of the uniquely different fixture types in this fixture group
		/// </summary>
		public ArrayList UniqueFixtureTypes {
			get {
				ArrayList ftyps = new ArrayList();
				foreach(FixtureItem p in members) {
					if(p.Fixture != null) {
						if(!ftyps.Contains(p.Fixture.FixtureType)) {
							ftyps.Add(p.Fixture.FixtureType);
						}
					}
				}
				return ftyps;
			}
		}

		/// <summary>
		/// A collection of fixtures, from this fixture group, that uniquely represent their
		/// fixture type. That is, they pick one fixture out of the fixture group that has a
		/// unique fixture type.
		/// </summary>
		public ArrayList UniquelyTypedFixtures {
			get {
				ArrayList fixts = new ArrayList();
				foreach (FixtureItem p in members) {
					if(p.Fixture != null) {
						bool found = false;
						foreach(Fixture f in fixts) {
							if(f.FixtureType == p.Fixture.FixtureType) {
								found = true;
								break;
							}
						}
						if (!found) {
							fixts.Add(p.Fixture);
						}
					}
				}
				return fixts;
			}
		}

		/// <summary>
		/// Get the attibute type and name present in this fixture group
		/// </summary>
		/// <param name="type"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public Channel getAttribByType(NameValuePair type, string name) {
			foreach(Channel a in attribs) {
				if(a.GetKind() == type && a.GetTitle() == name ) {
					return a;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets an attribute by name regardless of its type
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public Channel GetAttribByName(string name) {
			foreach(Channel a in attribs) {
				if(a.GetTitle() == name) {
					return a;
				}
			}
			return null;
		}

		public Channel getAttrib(NameValuePair type) {
			foreach(Channel a in attribs) {
				if(a.GetKind() == type) {
					return a;
				}
			}
			return null;
		}

		public Channel getAttrib(NameValuePair type, out int groupIndex) {
			for(int i = 0; i < attribs.Count; i++) {
				Channel a = attribs[i];
				if(a.GetKind() == type) {
					groupIndex = i;
					return a;
				}
			}
			groupIndex = -1;
			return null;
		}

		/// <summary>
		/// Add a fixture to this fixture group, selecting a default position. The default will be
		/// position is each added to the right of the last. Also selects this position of the added
		/// fixture.
		/// </summary>
		/// <param name="fixts"></param>
		public void AddRange(List<Fixture> fixts) {
			FixtureItem pos;
			foreach(Fixture f in fixts) {
				pos = new FixtureItem(f);
				members.Add(pos);
				attribsToFGroup(pos.Fixture);
				locationToFGGroup(pos);
			}
			if( membersChanged != null ) {
				membersChanged( this, new EventArgs() );
			}
		}

		public void AddRange(fixtureGroup fg) {
			//add all the fixture possition objects
			members.AddRange(fg.members);

			//use the fixture positions to add all the attributes and select a default position for each
			foreach(FixtureItem fp in fg) {
				attribsToFGroup(fp.Fixture);
				locationToFGGroup(fp);
			}

			if(membersChanged != null) {
				membersChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Returns the number of attributes this fixture group has
		/// </summary>
		/// <returns></returns>
		public int GetAttribCount() {
			return attribs.Count;
		}
		
		/// <summary>
		/// Return the attribute at index i
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public Channel GetAttrib(int i) {
			if(i >= attribs.Count) {
				throw new LightingException("Fixture Group: attrib index out of range");
			}
			return attribs[i];
		}
			
		/// <summary>
		/// Get an attribute by name
		/// </summary>
		/// <param name="attribName"></param>
		/// <returns></returns>
		public Channel GetAttrib(string attribName) {
			foreach(Channel a in attribs) {
				if(a.GetTitle() == attribName) {
					return a;
				}
			}
			return null;
		}
		
		public void makeMostSel(int fid) {
			int i = 0;
			foreach(FixtureItem gf in members) {
				if(gf.Fixture.FixtureId == fid) {
					mostSelIndex = i;
				}
				i++;
			}
			FixtureRefreshWorker.MarkFixturesDirty();
		}
			
		/// <summary>
		/// Get the currently selected fixture.
		/// </summary>
		public Fixture mostSelFixture {
			get {
				if(members.Count > 0) {
					// Repairs a stale index (for example after a load or external change) by
					// falling back to the first member.
					if(mostSelIndex >= members.Count || mostSelIndex < 0) {
						mostSelIndex = 0;
					}
					return members[mostSelIndex].Fixture;
				}
				return null;
			}
		}
		
		/// <summary>
		/// Get the index of the currently selected fixture.
		/// </summary>
		public int MostSelIndex {
			get {
				if(members.Count > 0) {
					return mostSelIndex;
				}
				return -1;
			}
		}
		
		/// <summary>
		/// Get the the ID of the currently selected fixture.
		/// </summary>
		public int MostSelId {
			get {
				// Goes through mostSelFixture, which repairs an index past the last member by
				// falling back to the first.
				if(members.Count > 0 && mostSelIndex > -1) {
					return mostSelFixture.FixtureId;
				}
				return -1;
			}
		}
		
		/// <summary>
		/// Gets and sets blackout on and off for all fixtures in the group.
		/// </summary>
		public bool BlackOut {
			get {
				return blackOut;
			}
			set {
				blackOut = value;
				foreach(FixtureItem f in members) {
					f.Fixture.BlackOut = blackOut;
				}
			}
		}
		
		/// <summary>
		/// Gets and sets flash on and off for all fixtures in the group.
		/// </summary>
		public bool Flash {
			get {
				return flash;
			}
			set {
				flash = value;
				foreach(FixtureItem f in members) {
					f.Fixture.Flash = flash;
				}
			}
		}
		
		public void SortByX() {
			// Sorting reorders members, so the selection is remembered by fixture id and restored
			// afterwards rather than by index.
			int fid = MostSelId;
			members.Sort(FixtureItem.ByX);
			makeMostSel(fid);
		}
		
		public void SortByY() {
			int fid = MostSelId;
			members.Sort(FixtureItem.ByY);
			makeMostSel(fid);
		}

		/// <summary>
		/// A method for updating the screen position of the fixtures in echa fixture group each time they change based
		/// on their x and y values. For this to work, FixtureUpdated gets broadcasted each time a value in the fixture
		/// is changed.
		/// </summary>
		/// <param name="args"></param>
		public void UpdatePosFromScreen(object args) {
			UpdatePosFromScreen();
		}

		public void UpdatePosFromScreen() {
			// The screen positions are the plan's: while a member has no display (the plan has never
			// opened), there is none to read and the group keeps its order.
			for(int i = 0; i < members.Count; i++) {
				if(members[i].Fixture.disp == null) {
					return;
				}
			}
			// Grid numbers start at 1 and only advance when the screen coordinate differs from the
			// previous member, so fixtures at the same screen X share a column, e.g. X = 10,10,40
			// gives columns 1,1,2.
			int gx = 1; int gy = 1;  //grid x and y
			SortByX();
			int end = members.Count;
			for(int i = 0; i < end; i++) {
				if(i != 0) {
					Point l = members[i].Fixture.disp.Location;
					if(l.X != members[i-1].Fixture.disp.Location.X) {
						gx++;
					}
				}
				members[i].SetX(gx);
			}

			// gx is reset but the Y pass uses gy, which is still 1 from its declaration, so each
			// call starts rows at 1.
			gx = 1;
			SortByY();
			for(int i = 0; i < end; i++) {
				if(i != 0) {
					Point l = members[i].Fixture.disp.Location;
					if(l.Y != members[i-1].Fixture.disp.Location.Y) {
						gy++;
					}
				}
				members[i].SetY(gy);
			}
		}
		
		public IEnumerator GetEnumerator() {
			return members.GetEnumerator();
		}

		public void SaveToFile(XmlTextWriter saveFile) {
			WriteXmlElementStart(saveFile);

			saveFile.WriteElementString("MostSel", mostSelIndex.ToString());
			foreach(FixtureItem fPos in members) {
				fPos.WriteXml(saveFile);
			}
			WriteXmlElementEnd(saveFile);
		}

		public Fixture getFixtAt(int x, int y, bool wrap) {
			if(x == -1 && y == -1) {
				throw new LightingException("Unable to find geometric fixture, x and y coordinates undefined.");
			}

			// With wrap, a single running index is folded onto the grid: with xMax 3, x = 9
			// becomes row 9/4 = 2, column 9%4 = 1.
			if(wrap) {
				if(x > -1) {
					y = x / (xMax + 1);
					x %= xMax + 1;
				} else if(y > -1) {
					x = y / (yMax + 1);
					y %= yMax + 1;
				}
			}

			foreach(FixtureItem pi in members) {
				if(pi.GetX() == x) {
					if(y == -1) {
						return pi.Fixture;
					}else if(pi.GetY() == y) {
						return pi.Fixture;
					}
				}

				// A coordinate of -1 means that axis is unspecified, so the first member matching
				// the other axis is returned.
				if(pi.GetY() == y && x == -1) { //init value -1 for x & y
					return pi.Fixture;
				}
			}
			return null;
		}

		public ArrayList GetFixtsInRow(ref int y) {
			//update y to next larger y greater than the passed y
			int gy = -1;
			ArrayList fixts = new ArrayList();
			foreach(FixtureItem p in members) {
				if(y > -1 && p.GetY() == y) {
					fixts.Add(p.Fixture);
				} else if(p.GetY() > y) {
					if(gy == -1 || p.GetY() < gy) {
						gy = p.GetY();
					}
				}
			}
			y = gy;
			if(fixts.Count > 0)
				return fixts;
			else
				return null;
		}

		public ArrayList GetFixtsInCol(ref int x) {
			//update x to next larger x greater than the passed x
			int gx = -1;
			ArrayList fixts = new ArrayList();
			foreach(FixtureItem p in members) {
				if(x > -1 && p.GetX() == x) {
					fixts.Add(p.Fixture);
				} else if(p.GetX() > x) {
					if(gx == -1 || p.GetX() < gx) {
						gx = p.GetX();
					}
				}
			}
			x = gx;
			if(fixts.Count > 0)
				return fixts;
			else
				return null;
		}

		/// <summary>
		/// Force the point locations to be distinct, such that now fixtures line up in grid positions.
		/// </summary>
		public void UpdatePos() {
			//convert to array for sorting
			FixtureItem[] ps = new FixtureItem[members.Count];
			int i = 0;
			foreach(FixtureItem pi in members) {
				ps[i++] = pi;
			}

			//do a bubble sort
			for(int k = 0; k < members.Count; k++) {
				for(i = 1; i < members.Count; i++) {
					if(ps[i].Fixture.X < ps[i-1].Fixture.X) {
						FixtureItem t = ps[i];
						ps[i] = ps[i-1];
						ps[i-1] = t;
					}
				}
			}

			for(int k = 0; k < members.Count; k++) {
				ps[k].SetX(k + 1);
			}

			//do a bubble sort
			for(int k = 0; k < members.Count; k++) {
				for(i = 1; i < members.Count; i++) {
					if(ps[i].Fixture.Y < ps[i-1].Fixture.Y) {
						FixtureItem t = ps[i];
						ps[i] = ps[i-1];
						ps[i-1] = t;
					}
				}
			}
			for(int k = 0; k < members.Count; k++) {
				ps[k].SetY(k + 1);
			}

			//store back into the list
			for(i = members.Count - 1; i >= 0; i--) {
				members[i] = ps[i];
			}
		}

		public ArrayList DiscreteColumns {
			get {
				ArrayList cols = new ArrayList();
				foreach(FixtureItem p in members) {
					bool found = false;
					int i;
					// The list is kept ascending, so the scan stops at the first larger value and
					// inserts there, giving sorted distinct column numbers.
					for(i = 0; i < cols.Count; i++) {
						int t = (int)cols[i];
						if(p.GetX() < t)
							break;
						else if(p.GetX() == t) {
							found = true;
							break;
						}
					}
					if(!found) {
						cols.Insert(i, p.GetX());
					}
				}
				return cols;
			}
		}

		public ArrayList DiscreteRows {
			get {
				ArrayList rows = new ArrayList();
				foreach(FixtureItem p in members) {
					bool found = false;
					int i;
					// Same ordered distinct insertion as DiscreteColumns, applied to row numbers.
					for(i = 0; i < rows.Count; i++) {
						int t = (int)rows[i];
						if(p.GetY() < t)
							break;
						else if(p.GetY() == t) {
							found = true;
							break;
						}
					}
					if(!found) {
						rows.Insert(i, p.GetY());
					}
				}
				return rows;
			}
		}

		/// <summary>
		/// Calling this function will fire the MembersChanged event if there are observers registered to it.
		/// </summary>
		public void NotifyMembersChanged() {
			if( membersChanged != null ) {
				membersChanged( this, new EventArgs() );
			}
		}

		/// <summary>
		/// Calling this function will fire the GuiUpdateRequired event if there are observers registered to it.
		/// </summary>
		public void NotifyGuiUpdateRequired() {
			if(guiUpdateRequired != null) {
				guiUpdateRequired(this, new EventArgs());
			}
		}

		/// <summary>
		/// These two functions will guarantee exclusive access to the memebers of this group 
		/// between Start/EndExclusiveUse.
		/// </summary>
		public void StartExclusiveUse() {
			// Locks on the group object itself; every StartExclusiveUse must be matched by
			// EndExclusiveUse on the same thread.
			System.Threading.Monitor.Enter(this);
		}
		public void EndExclusiveUse() {
			System.Threading.Monitor.Exit(this);
		}

		/// <summary>
		/// Find the fixture index of a position object in this fixture group
		/// </summary>
		/// <param name="f"></param>
		/// <returns></returns>
		public int BinarySearch(Fixture f) {
			return BinarySearch(new FixtureItem(f));
		}
		
		/// <summary>
		/// As above
		/// </summary>
		/// <param name="gf"></param>
		/// <returns></returns>
		public int BinarySearch(FixtureItem gf) {
			// List.BinarySearch assumes members is sorted by FixtureItem's comparison; the members
			// list is not kept in that order here, so the result holds only after such a sort.
			return members.BinarySearch(gf);
		}

		/// <summary>
		/// Groups order by level number; a plain double may be compared directly so sorted group
		/// lists can be searched by level.
		/// </summary>
		public int CompareTo(object obj) {
			if( obj is fixtureGroup ) {
				double d = GetLevel() - ((fixtureGroup)obj).GetLevel();
				if(d < 0) return -1;
				if(d > 0) return 1;
				return 0;
			} else if(obj is double) {
				double d = GetLevel() - ((double)obj);
				if(d < 0) return -1;
				if(d > 0) return 1;
				return 0;
			}
			throw new LightingException("Error comparing fixture groups, one parameter is not a fixture group");
		}

		private List<Fixture> ToFixtArray(List<FixtureItem> poss) {
			List<Fixture> fp = new List<Fixture>();
			foreach(FixtureItem p in poss) {
				fp.Add(p.Fixture);
			}
			return fp;
		}

		public List<Fixture> Intersection(fixtureGroup group) {
			List<Fixture> fp = ToFixtArray(group.members);
			return Intersection(fp);
		}

		public List<Fixture> Intersection(List<Fixture> group) {
			List<Fixture> sect = new List<Fixture>();
			foreach(FixtureItem i in members) {
				// Fixtures are matched by reference here, while Complement and SymmDiff check
				// membership in this group by FixtureId.
				if(group.Contains(i.Fixture) && !sect.Contains(i.Fixture)) {
					sect.Add(i.Fixture);
				}
			}
			return sect;
		}

		public List<Fixture> Union(fixtureGroup group) {
			List<Fixture> fp = ToFixtArray(group.members);
			return Union(fp);
		}

		public List<Fixture> Union(List<Fixture> group) {
			List<Fixture> union = new List<Fixture>();
			// The result keeps the passed list's order and any duplicates it contains, then
			// appends this group's fixtures not already present.
			union.AddRange(group);
			foreach(FixtureItem i in members) {
				if(!union.Contains(i.Fixture)) {
					union.Add(i.Fixture);
				}
			}
			return union;
		}

		public List<Fixture> Complement(fixtureGroup group) {
			List<Fixture> fp = ToFixtArray(group.members);
			return Complement(fp);
		}

		/// <summary>
		/// Returns fixtures of the passed list that are not in this group, i.e. the other set minus
		/// this one.
		/// </summary>
		public List<Fixture> Complement(List<Fixture> group) {
			List<Fixture> c = new List<Fixture>();
			foreach(Fixture f in group) {
				if(getFixtureIndex(f.FixtureId) < 0 && !c.Contains(f)) {
					c.Add(f);
				}
			}
			return c;
		}

		public List<Fixture> SymmDiff(fixtureGroup group) {
			List<Fixture> fp = ToFixtArray(group.members);
			return SymmDiff(fp);
		}

		public List<Fixture> SymmDiff(List<Fixture> group) {
			List<Fixture> symm = new List<Fixture>();
			foreach(FixtureItem i in members) {
				if(!group.Contains(i.Fixture) && !symm.Contains(i.Fixture)) {
					symm.Add(i.Fixture);
				}
			}

			foreach(Fixture f in group) {
				if(getFixtureIndex(f.FixtureId) < 0 && !symm.Contains(f)) {
					symm.Add(f);
				}
			}
			return symm;
		}
	}
}
