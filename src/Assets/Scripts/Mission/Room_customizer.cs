/*
 * One static list shared by all callers; each added Room_Sources is appended, duplicates included.
 */
using System.Collections.Generic;

// Предметы, выбранные для обстановки комнат
public class Room_customizer {
	public static List<Room_Sources> room_sources = new List<Room_Sources>();

	public static void Add_Room_Sources (Room_Sources source) {
		room_sources.Add(source);
	}
}
