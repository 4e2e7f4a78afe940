/// <summary>
/// Lists the category values, from AUTOMOTIVE through NONE and NOTHING_MULTIPLE.
/// </summary>
public enum Category { AUTOMOTIVE, CATS, BIRDS, SUPERNATURAL, DOGS, NONE, NOTHING_MULTIPLE};
