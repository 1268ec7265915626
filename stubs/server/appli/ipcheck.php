{"country_code": "JP"}
