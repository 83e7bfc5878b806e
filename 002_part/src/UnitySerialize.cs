/*
 * Hand-written protobuf-net TypeModel that encodes and decodes a fixed set of game data messages:
 * sound settings, level, enemy, wave, item and survivor data, plus the OP enum. The public
 * Serialize and Deserialize entry points look up a type's key in knownTypes through GetKeyImpl,
 * then switch on that key to a typed Write or Read overload. Write overloads emit each non-default
 * member under a fixed field number, and nested messages recurse through StartSubItem/EndSubItem.
 * Read overloads loop over field headers, create the target object on its first field and append
 * repeated entries to any existing collection. Field numbers and wire types in each Write must
 * stay identical to the matching Read, or data already stored will no longer decode.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// The ten supported types and the key of each are fixed by knownTypes, so nothing is discovered by
/// reflection; a type missing from that array gets key -1 from GetKeyImpl and is ignored by
/// Serialize and Deserialize.
/// </summary>
public sealed class UnitySerialize: ProtoBuf.Meta.TypeModel {
public UnitySerialize() {}

	/// <summary>
	/// The position of each type in this array is its key. The case numbers in Serialize and
	/// Deserialize repeat this order, so inserting or reordering an entry here without renumbering
	/// both switches sends values to the wrong Write or Read overload.
	/// </summary>
	private static readonly System.Type[] knownTypes = new System.Type[]{
			typeof(global::AW.Protobuf.ProSoundCfg),
			typeof(global::AW.Protobuf.ProConfig),
			typeof(global::AW.Protobuf.ProSoundFamily),
			typeof(global::AW.Protobuf.AllLevelData),
			typeof(global::AW.Protobuf.LevelData),
			typeof(global::AW.Protobuf.EnemyData),
			typeof(global::AW.Protobuf.WaveData),
			typeof(global::AW.Protobuf.ItemData),
			typeof(global::AW.Protobuf.SurvivorData),
			typeof(global::AW.Protobuf.OP)
	};


		/// <summary>
		/// Emits the three ProSoundCfg fields as numbers 1 to 3. Each member is written only when
		/// it differs from its type's default, so a zero ID, a null name or a 0f volume takes no
		/// bytes, and on reading such a field simply keeps whatever the object already holds.
		/// </summary>
		private static void Write(global::AW.Protobuf.ProSoundCfg instance, ProtoWriter writer)
		{
			// Only exact ProSoundCfg instances are accepted; a derived type throws here, because
			// this method knows only the base type's fields and would otherwise drop the extra
			// data without any sign.
			if (instance.GetType() != typeof(global::AW.Protobuf.ProSoundCfg)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.ProSoundCfg), instance.GetType());
			{
				
				{
					
							{
								int val = instance.ID;
								// An ID of 0 is skipped. That is safe only because Read leaves ID
								// at 0 when field 1 is absent; a nonzero default in the class
								// would not round-trip.
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								string val = instance.name;
								if (val != null)
								{
											// Strings, like nested messages, go out as
											// length-delimited (WireType.String) fields, so a
											// reader that does not know field 2 can still skip it
											// by its length.
											ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
											ProtoWriter.WriteString(val, writer);
								}
							}
							{
								float val = instance.vol;
								if (val != default(float))
								{
											// Floats use the 4-byte Fixed32 encoding, and Read for
											// field 3 must call ReadSingle to match. Because the
											// comparison is against 0f, a value of -0f is also
											// treated as default and skipped.
											ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
				}
			}
		}

		/// <summary>
		/// Decodes a ProSoundCfg from the current message or sub-item. If the caller passes an
		/// existing instance, fields found in the data overwrite its members; if it passes null, a
		/// new object is created as soon as the first field is seen.
		/// </summary>
		private static global::AW.Protobuf.ProSoundCfg Read(global::AW.Protobuf.ProSoundCfg instance, ProtoReader reader)
		{
			int num;
			// ReadFieldHeader returns 0 at the end of the enclosing sub-item or stream, which ends
			// the loop; fields may arrive in any order and any number of times, and for scalars
			// the last value wins.
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					// Unknown field numbers are skipped rather than rejected, so data written with
					// extra fields still loads here; the object is still created first so the
					// returned instance is not null.
					default:
							// The same create-and-note step appears in every case. NoteObject
							// registers the new object with the reader right after construction,
							// before any of its fields are filled in.
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProSoundCfg();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProSoundCfg();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.ID = reader.ReadInt32();
						break;
					case 2:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProSoundCfg();
								ProtoReader.NoteObject(instance, reader);
							}
							// Only a non-null result is assigned, so the existing name is kept
							// whenever ReadString yields null.
							string name = reader.ReadString();
							if (name != null)
								instance.name = name;
						break;
					case 3:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProSoundCfg();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.vol = reader.ReadSingle();
						break;
				}
			}
			// A message with no fields at all (zero-length sub-item or empty stream) still
			// produces a fresh default object here, so callers never get null back from this
			// method.
			if(instance == null)
			{
				instance = new global::AW.Protobuf.ProSoundCfg();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes ProConfig's single enum member as field 1. A default op value is skipped
		/// entirely; any other value is written only if it is OP._, and every other value throws
		/// instead of being encoded.
		/// </summary>
		private static void Write(global::AW.Protobuf.ProConfig instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.ProConfig)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.ProConfig), instance.GetType());
			{
				
				{
					
							{
								global::AW.Protobuf.OP val = instance.op;
								if (val != default(global::AW.Protobuf.OP))
								{
											ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
											// OP._ is the only enum value this model accepts; the
											// same check appears in Read and in the standalone OP
											// overloads, so widening the accepted set means
											// changing all four places together.
											if(val == global::AW.Protobuf.OP._)
												ProtoWriter.WriteInt32((int)val, writer);
											else
												ProtoWriter.ThrowEnumException(writer, val);
								}
							}
				}
			}
		}

		/// <summary>
		/// Decodes ProConfig; field 1 must hold the integer of OP._ or the read fails, and unknown
		/// fields are skipped as usual.
		/// </summary>
		private static global::AW.Protobuf.ProConfig Read(global::AW.Protobuf.ProConfig instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProConfig();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProConfig();
								ProtoReader.NoteObject(instance, reader);
							}
							global::AW.Protobuf.OP _op = default(global::AW.Protobuf.OP);
							// The value is read as a plain Int32 and checked before it is cast, so
							// an out-of-range integer in the data never becomes an undeclared enum
							// value on the object.
							int opValue = reader.ReadInt32(); 
							if(opValue != (int)global::AW.Protobuf.OP._)
							{
								// ThrowEnumException aborts the read with an exception; _op stays
								// at its default only on the path that does not throw.
								reader.ThrowEnumException(typeof(global::AW.Protobuf.OP), opValue);
							}
							else
							{
								_op = (global::AW.Protobuf.OP)opValue;
							}
							instance.op = _op;
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.ProConfig();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes the F array as repeated field 1, one length-delimited sub-message per element, by
		/// calling the ProSoundCfg overload of Write for each.
		/// </summary>
		private static void Write(global::AW.Protobuf.ProSoundFamily instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.ProSoundFamily)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.ProSoundFamily), instance.GetType());
			{
				
				{
					

							{
								global::AW.Protobuf.ProSoundCfg[] typedVal = instance.F;
								// A null array writes nothing, so after a round trip F stays null,
								// or keeps its previous contents when reading into an existing
								// object, rather than becoming an empty array.
								if (typedVal != null)
								{
											foreach(global::AW.Protobuf.ProSoundCfg val in typedVal)
											{
												// Null array slots are skipped, so an array such as
												// {a, null, b} reads back as {a, b} and element
												// positions can shift.
												if(val != null)
												{
													ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
													// StartSubItem reserves the length prefix for the
													// nested message and EndSubItem fills it in; every
													// token must be ended, in reverse order of starting,
													// before the next field of the outer message is
													// written.
													SubItemToken token = ProtoWriter.StartSubItem(val, writer);
													Write(val, writer);
													ProtoWriter.EndSubItem(token, writer);
												}
											}
											}
							}
				}
			}
		}

		/// <summary>
		/// Decodes ProSoundFamily; repeated field 1 entries are collected into F, and all other
		/// fields are skipped.
		/// </summary>
		private static global::AW.Protobuf.ProSoundFamily Read(global::AW.Protobuf.ProSoundFamily instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProSoundFamily();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ProSoundFamily();
								ProtoReader.NoteObject(instance, reader);
							}
							// Arrays cannot grow, so new elements are gathered in a list and then
							// merged with any existing array into a fresh one. Example: an
							// instance whose F already holds 2 items, read with 3 more entries,
							// gives oldSize 2, list.Count 3, newSize 5, with the old items at
							// indexes 0-1 and the new ones at 2-4.
							global::AW.Protobuf.ProSoundCfg[] typedVal = instance.F;
							global::AW.Protobuf.ProSoundCfg[] finalArray;
							int oldSize = (typedVal == null ? 0 : typedVal.Length), newSize;
							List<global::AW.Protobuf.ProSoundCfg> list = new List<global::AW.Protobuf.ProSoundCfg>();
							// The current field number is saved so the do-while can keep consuming
							// entries only while the next header carries the same number; once a
							// different field follows, TryReadFieldHeader leaves it for the outer
							// loop.
							num = reader.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(reader);
								// Passing default (null) makes the nested Read create a new
								// ProSoundCfg for every entry instead of reusing one object.
								list.Add(Read(default(global::AW.Protobuf.ProSoundCfg), reader));
								ProtoReader.EndSubItem(token, reader);
							}
							while(reader.TryReadFieldHeader(num));
							newSize = oldSize + list.Count;
							finalArray = new global::AW.Protobuf.ProSoundCfg[newSize];
							// When there was no previous array, the copy is skipped and the list
							// fills the new array from index 0.
							if(oldSize != 0)
								Array.Copy(typedVal, 0, finalArray, 0, oldSize);
							list.CopyTo(finalArray, oldSize);
							typedVal = finalArray;
							if (typedVal != null) {
								  instance.F = typedVal;
							}
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.ProSoundFamily();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes three repeated message fields: Levels as 1, SpecialLevels as 2, and Enemys as 3,
		/// each element as its own length-delimited sub-message. A null list writes nothing for
		/// that field.
		/// </summary>
		private static void Write(global::AW.Protobuf.AllLevelData instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.AllLevelData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.AllLevelData), instance.GetType());
			{
				
				{
					

							{
								List<global::AW.Protobuf.LevelData> list = instance.Levels;
								if (list != null)
								{
											// Each element is passed straight to the nested Write,
											// which begins with instance.GetType().
											foreach(global::AW.Protobuf.LevelData val in list)
											{
												ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
												SubItemToken token = ProtoWriter.StartSubItem(val, writer);
												Write(val, writer);
												ProtoWriter.EndSubItem(token, writer);
											}
											}
							}
							{
								List<global::AW.Protobuf.LevelData> list = instance.SpecialLevels;
								if (list != null)
								{
											foreach(global::AW.Protobuf.LevelData val in list)
											{
												ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
												SubItemToken token = ProtoWriter.StartSubItem(val, writer);
												Write(val, writer);
												ProtoWriter.EndSubItem(token, writer);
											}
											}
							}
							{
								List<global::AW.Protobuf.EnemyData> list = instance.Enemys;
								if (list != null)
								{
											foreach(global::AW.Protobuf.EnemyData val in list)
											{
												ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
												SubItemToken token = ProtoWriter.StartSubItem(val, writer);
												Write(val, writer);
												ProtoWriter.EndSubItem(token, writer);
											}
											}
							}
				}
			}
		}

		/// <summary>
		/// Decodes AllLevelData; fields 1 and 2 both hold LevelData and differ only in which list
		/// they fill, and field 3 fills Enemys.
		/// </summary>
		private static global::AW.Protobuf.AllLevelData Read(global::AW.Protobuf.AllLevelData instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.AllLevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.AllLevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							// levels starts as the object's current list and __pbn__Levels
							// remembers that same reference, so after the loop the code can tell
							// whether a new list had to be created.
							List<global::AW.Protobuf.LevelData> levels = instance.Levels, __pbn__Levels = levels;
							if (levels == null)
							{
								levels = new List<global::AW.Protobuf.LevelData>();
							}
							// Consecutive entries of field 1 are read in one pass. If field 1
							// entries are interleaved with other fields, this case runs again and
							// appends to the same list.
							num = reader.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(reader);
								levels.Add(Read(default(global::AW.Protobuf.LevelData), reader));
								ProtoReader.EndSubItem(token, reader);
							}
							while(reader.TryReadFieldHeader(num));
							
							// If the object already had a list, the new entries were appended to
							// it in place, so the reference is unchanged and no assignment is
							// needed (set to null). Only a list created here is stored back.
							// Example: Levels null, three entries read, so a new 3-item list is
							// assigned; Levels with 2 items and 3 read, so the same list now holds
							// 5.
							__pbn__Levels = ReferenceEquals(__pbn__Levels, levels) ? null : levels;
							if (__pbn__Levels != null) {
								  instance.Levels = __pbn__Levels;
							}
						break;
					case 2:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.AllLevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							// Same append-or-create rule as Levels, applied to SpecialLevels under
							// field 2.
							List<global::AW.Protobuf.LevelData> specialLevels = instance.SpecialLevels, __pbn__SpecialLevels = specialLevels;
							if (specialLevels == null)
							{
								specialLevels = new List<global::AW.Protobuf.LevelData>();
							}
							num = reader.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(reader);
								specialLevels.Add(Read(default(global::AW.Protobuf.LevelData), reader));
								ProtoReader.EndSubItem(token, reader);
							}
							while(reader.TryReadFieldHeader(num));
							
							__pbn__SpecialLevels = ReferenceEquals(__pbn__SpecialLevels, specialLevels) ? null : specialLevels;
							if (__pbn__SpecialLevels != null) {
								  instance.SpecialLevels = __pbn__SpecialLevels;
							}
						break;
					case 3:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.AllLevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							// Same rule again for Enemys under field 3, decoding each entry with
							// the EnemyData overload of Read.
							List<global::AW.Protobuf.EnemyData> enemys = instance.Enemys, __pbn__Enemys = enemys;
							if (enemys == null)
							{
								enemys = new List<global::AW.Protobuf.EnemyData>();
							}
							num = reader.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(reader);
								enemys.Add(Read(default(global::AW.Protobuf.EnemyData), reader));
								ProtoReader.EndSubItem(token, reader);
							}
							while(reader.TryReadFieldHeader(num));
							
							__pbn__Enemys = ReferenceEquals(__pbn__Enemys, enemys) ? null : enemys;
							if (__pbn__Enemys != null) {
								  instance.Enemys = __pbn__Enemys;
							}
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.AllLevelData();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes LevelData's fifteen members as fields 1-15: strings and nested
		/// WaveData/SurvivorData lists are length-delimited, ints and bools are varints, and floats
		/// are Fixed32. Defaults (null, 0, 0f) are omitted, which the Read overload tolerates
		/// because absent fields leave members unchanged.
		/// </summary>
		private static void Write(global::AW.Protobuf.LevelData instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.LevelData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.LevelData), instance.GetType());
			{
				
				{
							{
								string val = instance.LevelName;
							if (val != null)
							{
										ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
										ProtoWriter.WriteString(val, writer);
							}
							}

							{
								// Waves goes out as repeated field 2 and Survivors as repeated
								// field 3, each element a nested sub-message.
								List<global::AW.Protobuf.WaveData> list = instance.Waves;
								if (list != null)
								{
											foreach(global::AW.Protobuf.WaveData val in list)
											{
												ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
												SubItemToken token = ProtoWriter.StartSubItem(val, writer);
												Write(val, writer);
												ProtoWriter.EndSubItem(token, writer);
											}
											}
							}
							{
								List<global::AW.Protobuf.SurvivorData> list = instance.Survivors;
								if (list != null)
								{
											foreach(global::AW.Protobuf.SurvivorData val in list)
											{
												ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
												SubItemToken token = ProtoWriter.StartSubItem(val, writer);
												Write(val, writer);
												ProtoWriter.EndSubItem(token, writer);
											}
											}
							}
							{
								string val = instance.Ambient;
							if (val != null)
							{
										ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
										ProtoWriter.WriteString(val, writer);
							}
							}
							{
								string val = instance.SceneID;
							if (val != null)
							{
										ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
										ProtoWriter.WriteString(val, writer);
							}
							}
							{
								string val = instance.ABID;
							if (val != null)
							{
										ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
										ProtoWriter.WriteString(val, writer);
							}
							}
							{
								// LevelEvent is written as one field-7 string per element, in list
								// order, so the reader can rebuild the list in the same order.
								List<string> list = instance.LevelEvent;
								if (list != null)
								{
											foreach(string val in list)
											{
												ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
												ProtoWriter.WriteString(val, writer);
											}
											}
							}
							{
								float val = instance.TimeBeforeStart;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.TimeAfterEnd;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(9, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.DistanceCount;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(10, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								// PropActive is written unpacked, one field-11 varint per bool,
								// whereas Read also accepts the packed form, so data from either
								// encoding loads.
								List<bool> list = instance.PropActive;
								if (list != null)
								{
											foreach(bool val in list)
											{
												ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
												ProtoWriter.WriteBoolean(val, writer);
											}
											}
							}
							{
								int val = instance.LevelTotalEnemyCount;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.LevelType;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								float val = instance.LevelHPRate;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(14, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								// Field 15 is an int varint; Read must use ReadInt32 for it to
								// match.
								int val = instance.ExtraCouns;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
				}
			}
		}

		/// <summary>
		/// Decodes LevelData field by field, with each field number matching the Write overload
		/// above; unknown numbers are skipped and repeated fields append to existing lists.
		/// </summary>
		private static global::AW.Protobuf.LevelData Read(global::AW.Protobuf.LevelData instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							// Like the other string cases, only a non-null result replaces
							// LevelName.
							string levelName = reader.ReadString();
							if (levelName != null)
								instance.LevelName = levelName;
						break;
					case 2:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							List<global::AW.Protobuf.WaveData> waves = instance.Waves, __pbn__Waves = waves;
							if (waves == null)
							{
								waves = new List<global::AW.Protobuf.WaveData>();
							}
							// Saves field 2 so the loop keeps decoding WaveData entries only while
							// the next header is also field 2.
							num = reader.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(reader);
								waves.Add(Read(default(global::AW.Protobuf.WaveData), reader));
								ProtoReader.EndSubItem(token, reader);
							}
							while(reader.TryReadFieldHeader(num));
							
							__pbn__Waves = ReferenceEquals(__pbn__Waves, waves) ? null : waves;
							if (__pbn__Waves != null) {
								  instance.Waves = __pbn__Waves;
							}
						break;
					case 3:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							List<global::AW.Protobuf.SurvivorData> survivors = instance.Survivors, __pbn__Survivors = survivors;
							if (survivors == null)
							{
								survivors = new List<global::AW.Protobuf.SurvivorData>();
							}
							num = reader.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(reader);
								survivors.Add(Read(default(global::AW.Protobuf.SurvivorData), reader));
								ProtoReader.EndSubItem(token, reader);
							}
							while(reader.TryReadFieldHeader(num));
							
							__pbn__Survivors = ReferenceEquals(__pbn__Survivors, survivors) ? null : survivors;
							if (__pbn__Survivors != null) {
								  instance.Survivors = __pbn__Survivors;
							}
						break;
					case 4:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							string ambient = reader.ReadString();
							if (ambient != null)
								instance.Ambient = ambient;
						break;
					case 5:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							string sceneID = reader.ReadString();
							if (sceneID != null)
								instance.SceneID = sceneID;
						break;
					case 6:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							string abid = reader.ReadString();
							if (abid != null)
								instance.ABID = abid;
						break;
					case 7:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							// Repeated plain strings follow the same append-or-create pattern as
							// the message lists, but each entry is read directly with ReadString,
							// with no sub-item around it.
							List<string> levelEvent = instance.LevelEvent, __pbn__LevelEvent = levelEvent;
							if (levelEvent == null)
							{
								levelEvent = new List<string>();
							}
							num = reader.FieldNumber;
							do
							{
								levelEvent.Add(reader.ReadString());
							}
							while(reader.TryReadFieldHeader(num));
							
							__pbn__LevelEvent = ReferenceEquals(__pbn__LevelEvent, levelEvent) ? null : levelEvent;
							if (__pbn__LevelEvent != null) {
								  instance.LevelEvent = __pbn__LevelEvent;
							}
						break;
					case 8:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.TimeBeforeStart = reader.ReadSingle();
						break;
					case 9:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.TimeAfterEnd = reader.ReadSingle();
						break;
					case 10:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.DistanceCount = reader.ReadSingle();
						break;
					case 11:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							// propActive is prepared the same way as the message lists, so decoded
							// bools are appended to any list already on the object.
							List<bool> propActive = instance.PropActive, __pbn__PropActive = propActive;
							if (propActive == null)
							{
								propActive = new List<bool>();
							}
							// A length-delimited field 11 means the packed form: one sub-item
							// holding many bool varints back to back. Any other wire type means
							// the unpacked form, one bool per header.
							if(reader.WireType == WireType.String)
							{
								SubItemToken prop_token = ProtoReader.StartSubItem(reader);
								// HasSubValue keeps returning true while varint data remains
								// inside the packed block; EndSubItem then checks that the block
								// was consumed exactly to its stated length.
								while(ProtoReader.HasSubValue(WireType.Variant, reader))
								{
									propActive.Add(reader.ReadBoolean());
								}
								ProtoReader.EndSubItem(prop_token, reader);
							}
							else
							{
								// Unpacked bools repeat the header for each value, so the loop
								// works exactly like the other repeated fields.
								num = reader.FieldNumber;
								do
								{
									propActive.Add(reader.ReadBoolean());
								}
								while(reader.TryReadFieldHeader(num));
							}
							__pbn__PropActive = ReferenceEquals(__pbn__PropActive, propActive) ? null : propActive;
							if (__pbn__PropActive != null) {
								  instance.PropActive = __pbn__PropActive;
							}
						break;
					case 12:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.LevelTotalEnemyCount = reader.ReadInt32();
						break;
					case 13:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.LevelType = reader.ReadInt32();
						break;
					case 14:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							// LevelHPRate is read as Fixed32, matching the WriteSingle used for
							// field 14.
							instance.LevelHPRate = reader.ReadSingle();
						break;
					case 15:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.LevelData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.ExtraCouns = reader.ReadInt32();
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.LevelData();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes the eight EnemyData members as fields 1-8; MaxHp and type are varint ints and the
		/// rest are Fixed32 floats, each omitted when zero.
		/// </summary>
		private static void Write(global::AW.Protobuf.EnemyData instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.EnemyData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.EnemyData), instance.GetType());
			{
				
				{
					
							{
								int val = instance.MaxHp;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								float val = instance.MaxSpeed;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.MinSpeed;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.Attack;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								int val = instance.type;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								float val = instance.BaseSpeed;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.LeftArmHP;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.RightArmHP;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
				}
			}
		}

		/// <summary>
		/// Decodes EnemyData; every known field is a scalar, so later occurrences of the same
		/// number simply overwrite earlier ones.
		/// </summary>
		private static global::AW.Protobuf.EnemyData Read(global::AW.Protobuf.EnemyData instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.MaxHp = reader.ReadInt32();
						break;
					case 2:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.MaxSpeed = reader.ReadSingle();
						break;
					case 3:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.MinSpeed = reader.ReadSingle();
						break;
					case 4:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.Attack = reader.ReadSingle();
						break;
					case 5:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.type = reader.ReadInt32();
						break;
					case 6:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.BaseSpeed = reader.ReadSingle();
						break;
					case 7:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.LeftArmHP = reader.ReadSingle();
						break;
					case 8:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.EnemyData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.RightArmHP = reader.ReadSingle();
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.EnemyData();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes WaveData: Items as repeated nested field 1 and needWait as a bool varint in field
		/// 2.
		/// </summary>
		private static void Write(global::AW.Protobuf.WaveData instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.WaveData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.WaveData), instance.GetType());
			{
				
				{
					

							{
								List<global::AW.Protobuf.ItemData> list = instance.Items;
								if (list != null)
								{
											foreach(global::AW.Protobuf.ItemData val in list)
											{
												ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
												SubItemToken token = ProtoWriter.StartSubItem(val, writer);
												Write(val, writer);
												ProtoWriter.EndSubItem(token, writer);
											}
											}
							}
							{
								bool val = instance.needWait;
								// A false flag is the default and is not written, so on reading
								// needWait stays false or keeps the existing object's value.
								if (val)
								{
											ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
											ProtoWriter.WriteBoolean(val, writer);
								}
							}
				}
			}
		}

		/// <summary>
		/// Decodes WaveData; Items entries append to the object's list, and field 2 sets needWait.
		/// </summary>
		private static global::AW.Protobuf.WaveData Read(global::AW.Protobuf.WaveData instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.WaveData();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.WaveData();
								ProtoReader.NoteObject(instance, reader);
							}
							// Item entries are decoded with the ItemData overload of Read and
							// appended following the same create-or-append rule used elsewhere.
							List<global::AW.Protobuf.ItemData> items = instance.Items, __pbn__Items = items;
							if (items == null)
							{
								items = new List<global::AW.Protobuf.ItemData>();
							}
							num = reader.FieldNumber;
							do
							{
								SubItemToken token = ProtoReader.StartSubItem(reader);
								items.Add(Read(default(global::AW.Protobuf.ItemData), reader));
								ProtoReader.EndSubItem(token, reader);
							}
							while(reader.TryReadFieldHeader(num));
							
							__pbn__Items = ReferenceEquals(__pbn__Items, items) ? null : items;
							if (__pbn__Items != null) {
								  instance.Items = __pbn__Items;
							}
						break;
					case 2:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.WaveData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.needWait = reader.ReadBoolean();
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.WaveData();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes ItemData's fourteen scalar members as fields 1-14, ints as varints and floats as
		/// Fixed32, skipping zeros.
		/// </summary>
		private static void Write(global::AW.Protobuf.ItemData instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.ItemData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.ItemData), instance.GetType());
			{
				
				{
					
							{
								int val = instance.routeIndex;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.startIndex;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								float val = instance.timeToNext;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(3, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								int val = instance.type;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.totalCount;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								float val = instance.baseInvoke;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(6, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.addFloat;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(7, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.minusFloat;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(8, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								int val = instance.routeID;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.startLayer;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.propID;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								// Here needWait is an int in field 12, encoded as an Int32 varint,
								// unlike WaveData's bool field of the same name.
								int val = instance.needWait;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								float val = instance.LimitTime;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(13, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
							{
								float val = instance.ArriveTime;
								if (val != default(float))
								{
											ProtoWriter.WriteFieldHeader(14, WireType.Fixed32, writer);
											ProtoWriter.WriteSingle(val, writer);
								}
							}
				}
			}
		}

		/// <summary>
		/// Decodes ItemData; each case reads with the same primitive its field uses in Write, and
		/// unknown numbers are skipped.
		/// </summary>
		private static global::AW.Protobuf.ItemData Read(global::AW.Protobuf.ItemData instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.routeIndex = reader.ReadInt32();
						break;
					case 2:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.startIndex = reader.ReadInt32();
						break;
					case 3:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.timeToNext = reader.ReadSingle();
						break;
					case 4:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.type = reader.ReadInt32();
						break;
					case 5:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.totalCount = reader.ReadInt32();
						break;
					case 6:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.baseInvoke = reader.ReadSingle();
						break;
					case 7:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.addFloat = reader.ReadSingle();
						break;
					case 8:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.minusFloat = reader.ReadSingle();
						break;
					case 9:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.routeID = reader.ReadInt32();
						break;
					case 10:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.startLayer = reader.ReadInt32();
						break;
					case 11:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.propID = reader.ReadInt32();
						break;
					case 12:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.needWait = reader.ReadInt32();
						break;
					case 13:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.LimitTime = reader.ReadSingle();
						break;
					case 14:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.ItemData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.ArriveTime = reader.ReadSingle();
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.ItemData();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes SurvivorData's four int members as varint fields 1-4, omitting zeros.
		/// </summary>
		private static void Write(global::AW.Protobuf.SurvivorData instance, ProtoWriter writer)
		{
			if (instance.GetType() != typeof(global::AW.Protobuf.SurvivorData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::AW.Protobuf.SurvivorData), instance.GetType());
			{
				
				{
					
							{
								int val = instance.routeIndex;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.startIndex;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.endIndex;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
							{
								int val = instance.type;
								if (val != default(int))
								{
											ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
											ProtoWriter.WriteInt32(val, writer);
								}
							}
				}
			}
		}

		/// <summary>
		/// Decodes SurvivorData, setting the four ints from fields 1-4 in whatever order they
		/// arrive.
		/// </summary>
		private static global::AW.Protobuf.SurvivorData Read(global::AW.Protobuf.SurvivorData instance, ProtoReader reader)
		{
			int num;
			while((num = reader.ReadFieldHeader()) > 0)
			{
				switch(num)
				{
					default:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.SurvivorData();
								ProtoReader.NoteObject(instance, reader);
							}
							reader.SkipField();
						break;
					case 1:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.SurvivorData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.routeIndex = reader.ReadInt32();
						break;
					case 2:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.SurvivorData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.startIndex = reader.ReadInt32();
						break;
					case 3:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.SurvivorData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.endIndex = reader.ReadInt32();
						break;
					case 4:
							if(instance == null)
							{
								instance = new global::AW.Protobuf.SurvivorData();
								ProtoReader.NoteObject(instance, reader);
							}
							instance.type = reader.ReadInt32();
						break;
				}
			}
			if(instance == null)
			{
				instance = new global::AW.Protobuf.SurvivorData();
				ProtoReader.NoteObject(instance, reader);
			}
			return instance;
		}


		/// <summary>
		/// Writes a bare OP value as field 1, for use when OP itself is the serialized root. Unlike
		/// ProConfig, the header is written even for the default value, and any value other than
		/// OP._ throws after the header has already gone out.
		/// </summary>
		private static void Write(global::AW.Protobuf.OP instance, ProtoWriter writer)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			if(instance == global::AW.Protobuf.OP._)
				ProtoWriter.WriteInt32((int) instance, writer);
			else
				ProtoWriter.ThrowEnumException(writer, instance);
		}

		/// <summary>
		/// The instance argument is ignored: the value comes entirely from a single Int32 read at
		/// the reader's current position, and only OP._ is accepted.
		/// </summary>
		private static global::AW.Protobuf.OP Read(global::AW.Protobuf.OP instance, ProtoReader reader)
		{
			global::AW.Protobuf.OP _op = default(global::AW.Protobuf.OP);
			int opValue = reader.ReadInt32(); 
			if(opValue != (int)global::AW.Protobuf.OP._)
			{
				reader.ThrowEnumException(typeof(global::AW.Protobuf.OP), opValue);
			}
			else
			{
				_op = (global::AW.Protobuf.OP)opValue;
			}
			return _op;
		}
	/// <summary>
	/// Maps a type to its key by position in knownTypes; any type not listed, including subclasses
	/// of listed types, yields -1.
	/// </summary>
	protected override int GetKeyImpl(Type type)
	{
		return Array.IndexOf(knownTypes, type);
	}

		/// <summary>
		/// Dispatches a key from GetKeyImpl to the typed Write overload. Each cast assumes the
		/// value matches the key's type; an unknown key falls to default and writes nothing.
		/// </summary>
		protected override void Serialize(int key, object value, ProtoWriter dest)
		{
			switch(key)
			{
				case 0: Write((global::AW.Protobuf.ProSoundCfg) value, dest); break;
				case 1: Write((global::AW.Protobuf.ProConfig) value, dest); break;
				case 2: Write((global::AW.Protobuf.ProSoundFamily) value, dest); break;
				case 3: Write((global::AW.Protobuf.AllLevelData) value, dest); break;
				case 4: Write((global::AW.Protobuf.LevelData) value, dest); break;
				case 5: Write((global::AW.Protobuf.EnemyData) value, dest); break;
				case 6: Write((global::AW.Protobuf.WaveData) value, dest); break;
				case 7: Write((global::AW.Protobuf.ItemData) value, dest); break;
				case 8: Write((global::AW.Protobuf.SurvivorData) value, dest); break;
				case 9: Write((global::AW.Protobuf.OP) value, dest); break;
				default: break;
			}
		}

		/// <summary>
		/// Dispatches a key to the typed Read overload and returns the decoded object. value may be
		/// an existing instance to merge into, or null to build a new one.
		/// </summary>
		protected override object Deserialize(int key, object value, ProtoReader source)
		{
			switch(key)
			{
				// Casting a null object to a class type yields null, which each Read turns into a
				// freshly created instance.
				case 0: return Read((global::AW.Protobuf.ProSoundCfg) value, source);
				case 1: return Read((global::AW.Protobuf.ProConfig) value, source);
				case 2: return Read((global::AW.Protobuf.ProSoundFamily) value, source);
				case 3: return Read((global::AW.Protobuf.AllLevelData) value, source);
				case 4: return Read((global::AW.Protobuf.LevelData) value, source);
				case 5: return Read((global::AW.Protobuf.EnemyData) value, source);
				case 6: return Read((global::AW.Protobuf.WaveData) value, source);
				case 7: return Read((global::AW.Protobuf.ItemData) value, source);
				case 8: return Read((global::AW.Protobuf.SurvivorData) value, source);
				// OP is a value type, so unboxing a null object would throw; the check substitutes
				// the default value. Read ignores that argument anyway.
				case 9: return value != null ? Read((global::AW.Protobuf.OP) value, source) : Read(default(global::AW.Protobuf.OP), source);
				// Keys outside 0-9, such as the -1 returned for unknown types, produce null rather
				// than an exception.
				default: return null;
			}
		}
}
