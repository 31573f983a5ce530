/*
 * Keeps ownership flags for four item categories as digit strings in PlayerPrefs, one character
 * per enum member, each holding a value from 0 to 9. Each StoreList overload picks the category's
 * pref key and the enum's member count. SetGetByte then loads or pads the string through CheckPref
 * and hands it to AuxSet to write one digit or to AuxGet to read one. CompareItemWithServer
 * replaces a whole category string with one it is given.
 */
using UnityEngine;
using System.Collections.Generic;


//	====================================================================================================
//	DEFINE CLASS/ENUM
//	====================================================================================================


public class OWN2 : SafeParameters
{
	public const string Explosions		= "INT_explosions";
	public const string Explosions2		= "INT_explosions2";

	public override string[] GetNames() { return new[] { "Explostions", "Explostions2" }; }
}
/// <summary>
/// Base for parameter sets that expose a list of names through GetNames; OWN2 returns two names
/// alongside its two key constants.
/// </summary>
public abstract class SafeParameters
{
	public abstract string[] GetNames();
}


//	====================================================================================================
//	SERVICE
//	====================================================================================================


public class ServiceOwned : Service< ServiceOwned >
{
	//	====================================================================================================
	//	PUBLIC METHODS
	//	====================================================================================================


	public int StoreList( OWN.INVENTORY sub, int value = -1 )
	{
		string			name	= CTE.PPref.Str_OwnedInventory.ToString();
		// qty is the member count and pos is the member's underlying value, so pos is in range
		// only when values run from zero without gaps; otherwise SetGetByte logs an error and
		// returns 0.
		int				qty		= System.Enum.GetValues( typeof(OWN.INVENTORY) ).Length;
		int				pos		= (int)sub;
		 
		return	SetGetByte(	name, qty, pos, value );
	}
	public int StoreList( OWN.LEVEL sub, int value = -1 )
	{
		string			name	= CTE.PPref.Str_OwnedLevel.ToString();
		int				qty		= System.Enum.GetValues( typeof(OWN.LEVEL) ).Length;
		int				pos		= (int)sub;
		 
		return	SetGetByte(	name, qty, pos, value );
	}
	public int StoreList( OWN.ATTRIBUTE sub, int value = -1 )
	{
		string			name	= CTE.PPref.Str_OwnedAttribute.ToString();
		int				qty		= System.Enum.GetValues( typeof(OWN.ATTRIBUTE) ).Length;
		int				pos		= (int)sub;
		 
		return	SetGetByte(	name, qty, pos, value );
	}
	public int StoreList( OWN.SKIN sub, int value = -1 )
	{
		string			name	= CTE.PPref.Str_OwnedSkin.ToString();
		int				qty		= System.Enum.GetValues( typeof(OWN.SKIN) ).Length;
		int				pos		= (int)sub;
		 
		return	SetGetByte(	name, qty, pos, value );
	}
	public void CompareItemWithServer( CTE.OWN_TYPE type, string rx_value )
	{
		//	Show Item Action List Inventory
		string			local_item		= string.Empty;
		switch( type )
		{
			case(	CTE.OWN_TYPE.LEVEL		):	local_item	= PlayerPrefs.GetString( CTE.PPref.Str_OwnedLevel		.ToString() );	break;
			case(	CTE.OWN_TYPE.SKIN		):	local_item	= PlayerPrefs.GetString( CTE.PPref.Str_OwnedSkin		.ToString() );	break;
			case(	CTE.OWN_TYPE.INVENTORY	):	local_item	= PlayerPrefs.GetString( CTE.PPref.Str_OwnedInventory	.ToString() );	break;
			case(	CTE.OWN_TYPE.ATTRIBUTE	):	local_item	= PlayerPrefs.GetString( CTE.PPref.Str_OwnedAttribute	.ToString() );	break;
		}

		// The stored string for the given type is replaced wholesale by rx_value. Later StoreList
		// reads go through CheckPref, so a received string shorter than the enum's member count
		// reads back as all zeros.
		switch( type )
		{
			case(	CTE.OWN_TYPE.LEVEL		):	{ Debug.Log( "* * * (ServiceOwned) REEDEM 'LEVEL' value: " + rx_value );		PlayerPrefs.SetString( CTE.PPref.Str_OwnedLevel			.ToString(), rx_value );	}	break;
			case(	CTE.OWN_TYPE.SKIN		):	{ Debug.Log( "* * * (ServiceOwned) REEDEM 'SKIN' value: " + rx_value );			PlayerPrefs.SetString( CTE.PPref.Str_OwnedSkin			.ToString(), rx_value );	}	break;
			case(	CTE.OWN_TYPE.INVENTORY	):	{ Debug.Log( "* * * (ServiceOwned) REEDEM 'INVENTORY' value: " + rx_value );	PlayerPrefs.SetString( CTE.PPref.Str_OwnedInventory		.ToString(), rx_value );	}	break;
			case(	CTE.OWN_TYPE.ATTRIBUTE	):	{ Debug.Log( "* * * (ServiceOwned) REEDEM 'ATTRIBUTE' value: " + rx_value );	PlayerPrefs.SetString( CTE.PPref.Str_OwnedAttribute		.ToString(), rx_value );	}	break;
		}
	}


	//	====================================================================================================
	//	PRIVATE METHODS
	//	====================================================================================================


	string CheckPref( string name, int qty )
	{
		string list	= string.Empty;

		//	CHECK EXIST
		if( PlayerPrefs.HasKey( name ) )
		{
			list	= PlayerPrefs.GetString( name );
		}

		//	CHECK SIZE
		if( qty > list.Length )
		{
			// A stored string shorter than qty is discarded and replaced by qty zeros, so qty 4
			// with stored "12" gives "0000". The replacement is saved only if AuxSet runs
			// afterward, and longer strings are returned unchanged.
			list	= string.Empty;
			for( int i=0; i<qty; i++ )
				list += "0";
		}

		return list;
	}
	/// <summary>
	/// A value of -1 means read, and 0 to 9 writes that digit. Both range checks return 0, which a
	/// caller cannot tell apart from a stored zero.
	/// </summary>
	int SetGetByte( string name, int qty, int pos, int value = -1 )
	{
		string list	= CheckPref( name, qty );

		//	CHECK VALUE POS
		if( pos < 0  || pos >= qty )		{ Debug.LogError(	"# # # (STORE) SetGetByte POS out of range: " + name + " pos: " + pos ); return 0; }

		//	CHECK PREF VALUE
		if( value < -1 || value > 9 )		{ Debug.LogError( "# # # (STORE) SetGetByte VALUE out of range: " + name + " value: " + value ); return 0; }

		//	SET
		if( value != -1 )	return AuxSet( name, list, qty, pos, value );

		//	GET
		else				return AuxGet(         list, qty, pos        );
	}
	int AuxSet( string name, string list, int qty, int pos, int value )
	{
		string re	= string.Empty;

		// Rebuilds the string at exactly qty characters: pos gets the new digit and other
		// positions keep their old character, so a longer stored string is cut to qty. For
		// example, list "0102" with pos 2 and value 7 gives "0172".
		for( int i=0; i<qty; i++ )
		{
			//	SAVE NEW
			if( i == pos )	re += value.ToString();

			//	SAVE OLD
			else
				if( i < list.Length)	re += list[ i ];

			//	SAVE ZERO
			else					re += "0";
		}
		PlayerPrefs.SetString( name, re );

		return value;
	}
	int AuxGet( string list, int qty, int pos )
	{
		int i	= 0;

		//	CHECK LOWER
		if( pos >= list.Length )	return 0;

		//	CHECK INT-CAST
		if( int.TryParse( list[ pos ].ToString(), out i ) )		return i;


		// Reached when the character at pos is not a digit, so any non-digit stored there reads as
		// 0.
		return 0;
	}
}
