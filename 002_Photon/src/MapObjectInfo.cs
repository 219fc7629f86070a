/*
 * A catalogue item: a place on the world map (an island, a town), at a cell, where quests are
 * offered.
 */
public class MapObjectInfo : Asset
{
	public QuestInfo.Cell cell = new QuestInfo.Cell();
}
